/*
 * Decides what a sentry sees and hears through a trigger sphere. While the player stays inside and
 * is lit, they count as seen only when they are inside the view cone and the eye ray hits them
 * first. A sighting records lastSighting. The same cone and ray test reports FaintSignal-tagged
 * objects once. GetVision turns the raw flag into player or disguise sightings. CheckNoise accepts
 * a noise only when the navmesh path to it is shorter than the sphere radius.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Sentry_Sight : MonoBehaviour
{
    [SerializeField]
    public bool playerInSight;
    Vector3 lastSighting;
    [SerializeField]
    NavMeshAgent nav;
    [SerializeField]
    SphereCollider col;
    [SerializeField]
    GameObject player;
     Vector3 pointOfIntrest;
    [SerializeField]
    public bool playerInArea;
    PlayerVisable playVis;
    [SerializeField]
    Text aiPrompt;
    [SerializeField]
    LayerMask eyeMask;
    [SerializeField]
    public bool doppleWatch;
    [SerializeField]
    Sentry_Agent thisAgent;
    [SerializeField]
    float fov = 110;
    private void Awake()
    {
        player =GameObject.FindGameObjectWithTag("Player");
        playVis =FindObjectOfType<PlayerVisable>();
    }
    void Update()
    {

    }
  
    private void OnTriggerStay(Collider Other)
    {

        if (Other.gameObject == player)
        {
            playerInArea = true;
            if (playVis.inLight)
            {
                // Reset first, so the flag is true only when this callback's cone and ray test
                // succeeds. The flag changes only in trigger callbacks.
                playerInSight = false;
                Vector3 direction = Other.transform.position - transform.position;
                float angle = Vector3.Angle(transform.forward, direction);
                // Vector3.Angle is unsigned, so the cone spans fov in total. With fov 110, the
                // player must be under 55 degrees off forward.
                if (angle < fov * 0.5f)
                {
                    RaycastHit hit;
                   
                    // The ray starts one unit up along the transform's up axis and reaches as far
                    // as the trigger radius. Any eyeMask collider in front of the player blocks
                    // sight.
                    bool raySuccessSight = Physics.Raycast(transform.position + transform.up, direction.normalized, out hit, col.radius, eyeMask);
                    if (raySuccessSight && hit.collider.gameObject == player)
                    {
                        playerInSight = true;

                        //emit player last sighting
                        lastSighting = player.transform.position;
                    }
                }
            }

            else
            {
                playerInSight = false;
            }

        }

        //finding signals
        if(Other.tag== "FaintSignal")
        {
            Vector3 direction = Other.transform.position - transform.position;
            float angle = Vector3.Angle(transform.forward, direction);
            if (angle < fov * 0.5f)
            {
                RaycastHit hit;

                bool raySuccessSight = Physics.Raycast(transform.position + transform.up, direction.normalized, out hit, col.radius, eyeMask);

                // CheckValid stops a body that has already been found from being reported again by
                // this sentry or any other.
                if (raySuccessSight && hit.collider.gameObject == Other.gameObject&& Other.GetComponent<Faint_Signal>().CheckValid())
                {

                    Other.GetComponent<Faint_Signal>().Seen();
                    thisAgent.SeeFainted(Other.transform.position);
                    
                }
            }
        }
    }

   public void GetVision(ref bool PlayerSeen,ref bool DoppleSeen)
    {
       // While the player is disguised, they are never reported as the player. A disguise sighting
       // needs both doppleWatch and a current sight. Otherwise, the sight flag passes through and
       // DoppleSeen is false.
       if(playVis.doppled)
        {
            PlayerSeen = false;
            if (doppleWatch && playerInSight)
            {
                DoppleSeen = true;

            }
            else
            {
                DoppleSeen = false;

            }
        }
        else
        {
            PlayerSeen = playerInSight;

            DoppleSeen = false;
        }

    }

    public Vector3 GetPosUpdate()
    {
        // Keeps the last recorded position after sight is lost. It stays at the zero vector until
        // the first sighting.
        return lastSighting;
    }

    private void OnTriggerExit(Collider Other)
    {

        if (Other.gameObject == player)
        {
            playerInSight = false;
            playerInArea = false;
        }
    }
    public void CheckNoise(Vector3 NoiseSource)
    {


        // Compares the path length, not the straight-line distance. With radius 10, a noise 6
        // units away but reached by a 14-unit path is ignored.
        if (CalPathLength(NoiseSource) < col.radius)
        {

            pointOfIntrest = NoiseSource;
        }
    }

    float CalPathLength(Vector3 TargetPos)
    {
        var path = new NavMeshPath();
        // If the nav agent is disabled, the path has no corners, so the length falls back to the
        // straight line from here to the target.
        if (nav.enabled)
        {
            nav.CalculatePath(TargetPos, path);
        }
        // Two extra slots hold this position and the target, so the sum includes the legs to the
        // first corner and from the last corner.
        var allWayPoints = new Vector3[path.corners.Length + 2];

        allWayPoints[0] = transform.position;

        allWayPoints[allWayPoints.Length - 1] = TargetPos;

        for (var i = 0; i < path.corners.Length; i++)

        {

            allWayPoints[i + 1] = path.corners[i];

        }

        var pathLength = 0f;

        for (var i = 0; i < allWayPoints.Length - 1; i++)

        {

            pathLength += Vector3.Distance(allWayPoints[i], allWayPoints[i + 1]);

        }


        return pathLength;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawRay(transform.position + transform.up, Quaternion.AngleAxis(fov * 0.5f, transform.up) * transform.forward * col.radius);
        Gizmos.DrawRay(transform.position + transform.up, Quaternion.AngleAxis(-fov * 0.5f, transform.up) * transform.forward * col.radius);
        
        Vector3 from =transform.position + transform.up;
        // Splits the cone into six equal steps. The loop draws the five inner rays, and the two
        // edge rays are drawn above.
        float drawStep = fov / 6;
        Gizmos.color = Color.gray;
        for (int i = 1; i < 6; ++i)
        {
            Gizmos.DrawRay(from, Quaternion.AngleAxis(-fov*0.5f + drawStep * i, transform.up) * transform.forward * col.radius);
        }

        if (player != null)
        {

            Gizmos.color = Color.blue;

            if (playerInSight)
            {
                Gizmos.color = Color.red;
            }

            Gizmos.DrawLine(from, player.transform.position);
        }
    }
}
