/*
 * Shows one weather particle effect at a time under a camera. SetParticle destroys any current
 * effect, builds the prefab "Particle/Weather_" plus the enum's byte value, parents it to the
 * camera, and plays every ParticleSystem inside it; passing Null just clears the effect. Free
 * destroys the component's own object and the effect.
 */
using UnityEngine;

public class MParticle : MonoBehaviour
{
    GameObject mParticle;
    public bool bOpenGUI;

    eWeatherParticle mWPIndex;
    
    void Update()
    {

    }

    public void Init()
    {


    }

    public void Free()
    {
        Destroy(this.gameObject);
        Destroy(mParticle);
    }

    public void SetParticle( eWeatherParticle iPIndex, Camera iParentCamera, Vector3 iPos)
    {
        if (mParticle != null)
        {
            // Immediate destruction removes the old effect within the same call, before its
            // replacement is built.
            DestroyImmediate(mParticle);
            mParticle = null;
        }

        if (iPIndex == eWeatherParticle.Null)
        {
            return;
        }
        // The path uses the enum's numeric value, so a value of 3 gives "Particle/Weather_3".
        string iPath = "Particle/Weather_" + ((byte)iPIndex).ToString();

        GameObject mPrefabGO = GBuild.BuildPrefab(iPath);
        mParticle = GBuild.BuildPrefab(iPath);
        iParentCamera.gameObject.AddChild(mParticle);
        mParticle.transform.localPosition = iPos;
        mParticle.transform.localScale = Vector3.one;

        ParticleSystem[] mPar = mParticle.GetComponentsInChildren<ParticleSystem>();
        if (mPar != null)
        {
            foreach (ParticleSystem item in mPar)
            {
                item.Play();
            }
        }
        Destroy(mPrefabGO);
    }

    public void TextSetParticle( eWeatherParticle aWPIndex)
    {
        // Places the effect 2 units forward on z under the game's 2D camera.
        SetParticle(aWPIndex, MGameSystem.Self.m2DCamera, new Vector3(0.0f, 0.0f, 2.0f));
    }
}
