/*
 * Holds the mesh a disguise can copy from this sentry. Start stores the renderer's shared mesh for
 * GetSkin to return. SkinInUse and SkinOutOfUse set formTaken and copy it into the sight's
 * doppleWatch. Sentry_Sight needs that flag to report a disguised player. The LeftDopple event
 * clears it.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;

public class Sentry_DoppleRef : Action
{
    [SerializeField]
    public Mesh doppleSkin;
    [SerializeField]
    bool formTaken;
    [SerializeField]
    Sentry_Sight sight;

    [Header("TeleportSettings")]
    Teleport teleportManager;
    [SerializeField]
    public Sentry_Agent connectAgent;
    [SerializeField]
    SkinnedMeshRenderer rend;

    public bool valid = true;
    private void Start()
    {
        doppleSkin = rend.sharedMesh;
    }
    public override void IntractStart()
    {

    }


    public void SkinInUse()
    {
        formTaken = true;
        sight.doppleWatch = formTaken;
    }
    public void SkinOutOfUse()
    {
        formTaken = false;
        sight.doppleWatch = formTaken;
    }
    public Mesh GetSkin()
    {
        return doppleSkin;
    }
    private void OnEnable()
    {
        EventManager.StartListening("LeftDopple", SkinOutOfUse);
    }
    private void OnDisable()
    {
        EventManager.StopListening("LeftDopple", SkinOutOfUse);
    }
}
