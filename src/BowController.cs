using UnityEngine;
using System.Collections;

/// <summary>
/// Shoots the arrow along the aim camera's ray, drifted by the wind, scores the board it hits by
/// ring, follows it with the second camera and readies the next arrow.
/// </summary>
public class BowController : MonoBehaviour {

    public static BowController mee;
    public static bool ShootNow, GotObstacle;
    public bool Bool_SlowMotion;
    public float RingWidth = 0.1f;
    public float ArrowSpeed = 40, SlowMotionSpeed = 10;
    [Tooltip("Sideways drift of the shot per unit of wind speed")]
    public float WindDrift = 0.005f;

    void Awake () {
        mee = this;
    }

    public void Shoot () {
        GameManager GM = GameManager.mee;
        GM.OnShoot();
        GM.BowAnimChange(valObj.BowFire);
        valObj.ArrowsUsed++;
        ShootNow = true;

        Transform cam = GM.MyCam1.transform;
        Vector3 dir = cam.forward;
        if (GM.LM.NeedWindZone)
        {
            // The wind arrow turns from pointing up, so -90 drifts the shot right and 90 left.
            float angle = GM.WindAngle * Mathf.Deg2Rad;
            dir = dir + new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0) * GM.WindSpeed * WindDrift;
        }
        RaycastHit hit;
        bool gotHit = Physics.Raycast(cam.position, dir, out hit);
        TargetBoardhandler board = gotHit ? hit.transform.GetComponent<TargetBoardhandler>() : null;
        int points = board ? RingPoints(hit) : 0;
        // A centre shot flies in slow motion.
        Bool_SlowMotion = points == 10;

        GameObject arrow = new GameObject("Arrow");
        arrow.transform.position = cam.position;
        GM.MyCam1.gameObject.SetActive(false);
        GM.Cam2.gameObject.SetActive(true);
        GM.Cam2.transform.position = cam.position;
        GM.Cam2.transform.rotation = cam.rotation;
        TargetFollower.targett = arrow;
        GM.Cam2.StartArrowTravel();
        StartCoroutine(FlyArrow(arrow, gotHit ? hit.point : cam.position + dir.normalized * 100, gotHit ? hit.transform : null, board, points));
    }

    /// <summary>
    /// 10 in the centre ring and one less for each ring width out, e.g. 0.25 from the centre gives
    /// 8 with rings 0.1 wide; nothing outside the ten rings.
    /// </summary>
    public int RingPoints (RaycastHit hit) {
        Vector3 offset = hit.point - hit.transform.position;
        Vector3 facing = hit.transform.forward;
        float fromCentre = (offset - facing * Vector3.Dot(offset, facing)).magnitude;
        return Mathf.Max(0, 10 - (int)(fromCentre / RingWidth));
    }

    IEnumerator FlyArrow (GameObject arrow, Vector3 end, Transform stuckIn, TargetBoardhandler board, int points) {
        float speed = Bool_SlowMotion ? SlowMotionSpeed : ArrowSpeed;
        while (arrow.transform.position != end)
        {
            arrow.transform.position = Vector3.MoveTowards(arrow.transform.position, end, speed * Time.deltaTime);
            yield return null;
        }
        GameManager GM = GameManager.mee;
        if (stuckIn)
            arrow.transform.parent = stuckIn;
        if (points > 0)
        {
            valObj.ScoreAchieved += points;
            GM.StartCoroutine(GM.ShowScoreCard(points.ToString()));
        }
        else
        {
            GotObstacle = stuckIn && !board;
            GM.StartCoroutine(GM.ShowMissCard());
        }
        if (board)
            board.checkCondition(arrow);
        GM.CheckWinningCondtion();

        yield return new WaitForSeconds(1.5f);
        GM.ResetVal();
        GM.CheckWind();
        GM.BowAnimChange(valObj.BowReload);
    }
}
