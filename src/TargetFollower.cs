/*
 * Moves the follow camera behind a shot arrow: while a target is set, ShootNow is on and no shake
 * is running, it eases each frame toward a point just off the target and turns to look at it.
 */
using UnityEngine;

public class TargetFollower : MonoBehaviour
{
    public static TargetFollower mee;
    public static GameObject targett;
    public Vector3 Aimpoint = Vector3.zero;
    public float vel = 20;

    private void Awake()
    {
        mee = this;
    }

    public void resetCamVal()
    {
        targett = null;
        Aimpoint = Vector3.zero;
    }

    
    public void StartArrowTravel()
    {
        if (BowController.mee.Bool_SlowMotion)
        {
            vel = 20;
        }else
        {
            vel = 1;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(targett!=null && BowController.ShootNow && !GameManager.mee.Inshake)
        {
            vel += 0.1f;

            // In slow motion it closes a fixed tenth of the gap each frame; otherwise it closes 18
            // * deltaTime of it, about 0.3 per frame at 60 fps, so it catches up faster.
            if (BowController.mee.Bool_SlowMotion)
            {
                Aimpoint = targett.transform.position + new Vector3(-0.5f, 0, 0.2f) - transform.forward * 0.3f;
                transform.position = Vector3.Lerp(transform.position, Aimpoint, 0.1f);
                transform.LookAt(targett.transform);

            }
            else
            {
                Aimpoint = targett.transform.position + new Vector3(-0.05f, 0, -0.05f) - transform.forward * 0.3f;
                transform.position = Vector3.Lerp(transform.position, Aimpoint, 18 * Time.deltaTime);
                transform.LookAt(targett.transform);
            }
        }


    }
}
