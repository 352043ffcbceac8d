/*
 * Singleton owning an MParticle on a new "ParticleMgr" GameObject. Init yields once, then returns
 * if Self already exists. Free returns if Self is absent, otherwise frees the component and clears
 * Self so that Init can build again. SwitchGUI flips the component's bOpenGUI flag.
 */
using UnityEngine;
using System.Collections;
using Fenvelin.Network;

public class TParticleMgr
{
    public static TParticleMgr Self;
    public MParticle mParticle;
    

    public static IEnumerator Init()
    {
        yield return true;

        if(Self != null)
            yield break;
        
        Self = new TParticleMgr();

        GameObject aObj = new GameObject("ParticleMgr");
        Self.mParticle = aObj.AddComponent<MParticle>();
        Self.mParticle.Init();
        
    }

    public static IEnumerator Free()
    {
        if(Self == null)
            yield break;
        yield return true;

        if (Self.mParticle != null)
        {
            Self.mParticle.Free();
        }
        
        Self = null;
    }

    /// <summary>
    /// Reports whether the particle component reference is set.
    /// </summary>
    public bool GetParticle()
    {
        if (mParticle == null)
        {
            return false;
        }
        return true;
    }

    public void SwitchGUI()
    {
        Self.mParticle.bOpenGUI = !Self.mParticle.bOpenGUI;
    }
}
