/*
 * Lets the player drag the main camera by pressing on a collider tagged Move_UI, or pick a point
 * to recenter on after pressing the lock button. Clicks are raycast through UICamera, and the
 * position left after a drag, or the clicked world point in lock mode, goes into MyCameraLockPos,
 * where CameraSetMySize reads it to place the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMoveButton : MonoBehaviour
{
    public Camera UICamera;
    public Camera _MainCamera;

    public Transform MainCameraTra;

    public bool CanMove;
    public Vector3 MyMousePos;

    public Text MyText;
    public Image MyImage;

    public GameObject MyLockObj;

    public Button LockButton;
    public bool LockBool;

    public Vector3 MyCameraLockPos;

    public bool kaisouMode = true;

    public Slider MyCameraSizeSlider;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Physics.Raycast only hits 3D colliders, so the Move_UI target needs a Collider, not just
        // a UI graphic.
        Ray ray = UICamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        //クリックした際記録
        if (Input.GetMouseButtonDown(0) == true &&
            Physics.Raycast(ray, out hit) == true)
        {
            Debug.Log(hit.transform.name);
            if (hit.transform.tag == "Move_UI")
            {
                //Lock画面にする
                Cursor.visible = false;

                CanMove = true;
                MyMousePos = Input.mousePosition;
            }
        }

        if (Input.GetMouseButtonUp(0) == true && CanMove == true)
        {
            MyCameraLockPos = MainCameraTra.position;

            CanMove = false;
            Cursor.visible = true;
        }

        // Movement scales with 3.5 minus the orthographic size: at size 2.5 each unit of mouse
        // axis moves 0.1, and at 3.5 the camera does not move.
        if (CanMove == true&&LockBool==false)
        {
            //マウス位置を取得、移動していたらカメラを移動させる
            MainCameraTra.position = MainCameraTra.position + new Vector3(Input.GetAxis("Mouse X") * (3.5f - _MainCamera.orthographicSize) * 0.1f, Input.GetAxis("Mouse Y") * (3.5f - _MainCamera.orthographicSize) * 0.1f, 0);
        }
    }

    private void LateUpdate()
    {
        if (LockBool == true)
        {
            //移動できます
            MyImage.enabled = true;
            MyText.enabled = true;

            if (Input.GetMouseButtonDown(0) == true)
            {
                // A lock click turns the mouse position into a world point through the main
                // camera, places MyLockObj there at z 0, and ends lock mode.
                MyCameraLockPos = _MainCamera.ScreenToWorldPoint(Input.mousePosition);

                Vector3 vPos = new Vector3(MyCameraLockPos.x, MyCameraLockPos.y, 0);
                Instantiate(MyLockObj, vPos, MyLockObj.transform.rotation);
                LockBool = false;

                MyImage.enabled = false;
                MyText.enabled = false;
            }
        }
    }

    public void SetCameraSize()
    {
        _MainCamera.orthographicSize = MyCameraSizeSlider.value;
    }

    public void SetLock()
    {
        LockBool = true;
    }
}
