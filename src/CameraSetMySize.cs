/*
 * Keeps the camera it sits on at CameraMoveButton's stored position whenever no drag is in
 * progress, then clamps it each frame so a smaller view can only pan within a bounded area.
 */
using UnityEngine;

public class CameraSetMySize : MonoBehaviour
{
    public CameraMoveButton _CameraMoveButton;

    public float MyDefaultSize = 3.5f;

    private void Update()
    {
        // Each axis snaps to the stored lock position while CanMove is false, so a drag ends where
        // it left off and a lock click recenters the camera.
        if (this.transform.position.x !=
            _CameraMoveButton.MyCameraLockPos.x
            && _CameraMoveButton.CanMove == false)
        {
            this.transform.position = new Vector3(_CameraMoveButton.MyCameraLockPos.x,
           this.transform.position.y,
           this.transform.position.z);
        }

        if (this.transform.position.y !=
           _CameraMoveButton.MyCameraLockPos.y
           && _CameraMoveButton.CanMove == false)
        {
            this.transform.position = new Vector3(this.transform.position.x,
           _CameraMoveButton.MyCameraLockPos.y,
           this.transform.position.z);
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        //カメラの大きさ
        if (this.transform.position.y < -((MyDefaultSize - this.GetComponent<Camera>().orthographicSize)) *1.08f)
        {
            // The allowed range shrinks as the size grows toward MyDefaultSize: at size 2.5, y
            // stays within ±1.08 and x within ±1.92, and at 3.5 the camera is held at 0 in x and
            // y.
            this.transform.position = new Vector3(this.transform.position.x,
               -((MyDefaultSize - this.GetComponent<Camera>().orthographicSize)) *1.08f,
                this.transform.position.z);

        }
        if (this.transform.position.y > (MyDefaultSize - this.GetComponent<Camera>().orthographicSize) * 1.08f)
        {
            this.transform.position = new Vector3(this.transform.position.x,
               (MyDefaultSize - this.GetComponent<Camera>().orthographicSize) * 1.08f,
                this.transform.position.z);
        }
        
        if (this.transform.position.x < -(MyDefaultSize - this.GetComponent<Camera>().orthographicSize) * 1.92f)
        {
            this.transform.position = new Vector3(-(MyDefaultSize - this.GetComponent<Camera>().orthographicSize) * 1.92f,
               this.transform.position.y,
                this.transform.position.z);

        }
        if (this.transform.position.x > (MyDefaultSize - this.GetComponent<Camera>().orthographicSize) * 1.92f)
        {
            this.transform.position = new Vector3((MyDefaultSize - this.GetComponent<Camera>().orthographicSize) * 1.92f,
               this.transform.position.y,
                this.transform.position.z);
        }
    }
}
