/*
 * Each frame takes at most one of three branches, tried in order: a fresh press that may start
 * aiming, a held press that turns the aim camera, and a release that may shoot. The static
 * LockedPress links them: only a press the first branch accepts lets the drag and release branches
 * run, so a press made before play starts, while an arrow flies or with no arrows left is ignored
 * to its end.
 */
using UnityEngine;

/// <summary>
/// The player's finger: a press during play draws the bow, a drag turns the aim camera, and the
/// release shoots unless the shot was cancelled.
/// </summary>
public class CamController : MonoBehaviour {

    public static bool LockedPress;
    [Tooltip("Degrees the aim turns per pixel dragged")]
    public float Sensitivity = 0.05f;
    private Vector3 lastMousePos;

    void Update () {
        GameManager GM = GameManager.mee;
        if (Input.GetMouseButtonDown(0) && GameManager.GameStarted && !BowController.ShootNow && valObj.ArrowsUsed < GM.LM.TotalArrows)
        {
            GM.AssianCancel(false);
            GM.BowAnimChange(valObj.BowAim);
            valObj.CanShoot = true;
            GM.AimPoint.SetActive(true);
            GM.CancelShoot_Obj.SetActive(true);
            LockedPress = true;
            lastMousePos = Input.mousePosition;
        }
        else if (LockedPress && Input.GetMouseButton(0))
        {
            Vector3 drag = Input.mousePosition - lastMousePos;
            lastMousePos = Input.mousePosition;
            Vector3 angles = GM.MyCam1.transform.localEulerAngles;
            // Dragging up lowers the x angle and tilts the camera up, and dragging right raises y.
            // For example, a 100-pixel drag right at 0.05 turns the aim 5 degrees. Roll is reset
            // to 0 each time.
            GM.MyCam1.transform.localEulerAngles = new Vector3(angles.x - drag.y * Sensitivity, angles.y + drag.x * Sensitivity, 0);
        }
        else if (LockedPress && Input.GetMouseButtonUp(0))
        {
            LockedPress = false;
            if (valObj.CanShoot && !valObj.CanCancel)
                BowController.mee.Shoot();
        }
    }
}
