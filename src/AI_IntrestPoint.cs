/*
 * Broadcasts a point of interest to nearby AI. EmitNoise finds the colliders within range on the
 * AIMask layers. It passes this object to each Sentry_Agent and the positionPoint position to each
 * PatrollerAI. It runs when interaction starts, or once when emit is ticked in the inspector. With
 * contuinouse set, IntractUpdate drops each agent whose KeepIntrest returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_IntrestPoint : Action
{
    [SerializeField]
    public Transform positionPoint;
    [SerializeField]
    public Transform lookPoint;
    [SerializeField]
    bool emit;
    [SerializeField]
    public float lingerTime = 5f, stopDis=1;
    [SerializeField]
    float range;
    [SerializeField]
    LayerMask AIMask;
    [SerializeField]
    List<Sentry_Agent> AIInRange;
    [SerializeField]
    bool contuinouse;
    // Update is called once per frame
    void Update()
    {
        if (emit)
        {
            EmitNoise();
            emit = false;
        }
    }
    public override void  IntractStart()
    {
        EmitNoise();
    }
    public override void IntractUpdate()
    {
        if (contuinouse)
        {
            // Loops over a copy because agents are removed from AIInRange inside the loop, and
            // removing items from a list while enumerating it would throw.
            foreach(Sentry_Agent Ai in new List<Sentry_Agent>(AIInRange))
            {
               if(!Ai.KeepIntrest(this))
                {
                    AIInRange.Remove(Ai);
                }
            }
        }
    }
    public void EmitNoise()
    {
        Collider[] hits = Physics.OverlapSphere(transform.position, range,AIMask);
        // Clearing first means only agents found by the latest emit are polled afterwards.
        AIInRange.Clear();

        foreach (Collider h in hits)
        {
            if (h.GetComponent<Sentry_Agent>())
            {
                h.GetComponent<Sentry_Agent>().PointOfIntrest(this);
                AIInRange.Add(h.GetComponent<Sentry_Agent>());
            }
            if (h.GetComponent<PatrollerAI>())
            {
                h.GetComponent<PatrollerAI>().HearNoise(positionPoint.position);
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
