/// <summary>
/// Drives clip playback for a car model. While bInGame is true and the root Animation has stopped,
/// Update switches back to Run. PlayAnimation starts the named clip on the root and then on each
/// direct child called Eyes, Roof, Tail, Side or Tire that exists. The field mAni gates both
/// PlayAnimation and StopAnimation, so they act only while it holds Run, and Update returns it to
/// Run once a clip ends.
/// </summary>
public class MMeshAni : UnityEngine.MonoBehaviour
{
    public bool bInGame;
    private eCarAniType mAni;

    private void Start()
    {
    }

    private void Update()
    {
        // Reads the Animation component on every frame, so the object is expected to carry one.
        // Run is stored in mAni before the call so the gate in PlayAnimation lets it through.
        if (this.bInGame && !base.gameObject.GetComponent<UnityEngine.Animation>().isPlaying)
        {
            this.mAni = eCarAniType.Run;
            this.PlayAnimation(eCarAniType.Run);
        }
    }

    public void Init()
    {
    }

    public void PlayAnimation(eCarAniType iAni)
    {
        // A call made while a non-Run clip is recorded is ignored. For example, after
        // PlayAnimation(Shock) a second request does nothing until Update sees playback end and
        // restores Run.
        if (this.mAni != eCarAniType.Run)
        {
            return;
        }
        this.mAni = iAni;
        // The root plays first, then each part found below is synced on layer 1 and started with
        // the same clip name.
        UnityEngine.GameObject aMeshObj = base.gameObject;
        aMeshObj.transform.animation.Play(iAni.ToString());
        aMeshObj = this.SearchMeshObj(base.gameObject, "Eyes");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            aMeshObj.transform.animation.Play(iAni.ToString());
        }
        aMeshObj = this.SearchMeshObj(base.gameObject, "Roof");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            aMeshObj.transform.animation.Play(iAni.ToString());
        }
        aMeshObj = this.SearchMeshObj(base.gameObject, "Tail");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            aMeshObj.transform.animation.Play(iAni.ToString());
        }
        aMeshObj = this.SearchMeshObj(base.gameObject, "Side");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            aMeshObj.transform.animation.Play(iAni.ToString());
        }
        aMeshObj = this.SearchMeshObj(base.gameObject, "Tire");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            // Tire is synced like the other parts but keeps its current clip when Shock is
            // requested.
            if (iAni != eCarAniType.Shock)
            {
                aMeshObj.transform.animation.Play(iAni.ToString());
            }
        }
    }

    public void StopAnimation()
    {
        // Stopping does not change mAni, so after a stop Update restarts Run on the next frame
        // while bInGame is true.
        if (this.mAni != eCarAniType.Run)
        {
            return;
        }
        UnityEngine.GameObject aMeshObj = base.gameObject;
        aMeshObj.transform.animation.Stop();
        aMeshObj = this.SearchMeshObj(base.gameObject, "Eyes");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            aMeshObj.transform.animation.Stop();
        }
        aMeshObj = this.SearchMeshObj(base.gameObject, "Roof");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            aMeshObj.transform.animation.Stop();
        }
        aMeshObj = this.SearchMeshObj(base.gameObject, "Tail");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            aMeshObj.transform.animation.Stop();
        }
        aMeshObj = this.SearchMeshObj(base.gameObject, "Side");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            aMeshObj.transform.animation.Stop();
        }
        aMeshObj = this.SearchMeshObj(base.gameObject, "Tire");
        if (aMeshObj != null)
        {
            aMeshObj.transform.animation.SyncLayer(1);
            aMeshObj.transform.animation.Stop();
        }
    }

    public UnityEngine.GameObject SearchMeshObj(UnityEngine.GameObject iCarObj, string iName)
    {
        // Only direct children are checked and the first name match wins; null means the part is
        // absent and callers skip it.
        for (int i = 0; i < iCarObj.transform.childCount; i++)
        {
            if (iCarObj.transform.GetChild(i).name == iName)
            {
                return iCarObj.transform.GetChild(i).gameObject;
            }
        }
        return null;
    }
}
