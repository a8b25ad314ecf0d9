using UnityEngine;

public class PlayerHandIntract : MonoBehaviour
{
    [SerializeField]
    private Vector3 selectRange;

    [SerializeField]
    private Vector3 selectCenter;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// The box is drawn in the object's local space, so selectCenter and selectRange follow its
    /// rotation and scale.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.matrix = Matrix4x4.TRS(this.transform.position, this.transform.rotation, this.transform.localScale);
        Gizmos.DrawWireCube(selectCenter, selectRange);
    }
}
