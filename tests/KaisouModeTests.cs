/*
 * Checks the KaisouMode camera controls: each test gets a freshly built KaisouMode scene, run for
 * one frame, with the zoom slider set to 2 and applied through SetCameraSize. Input is fed by
 * setting Input fields before each Engine.Frame, and results are read from the main camera's
 * transform and CameraMoveButton's fields.
 */
using UnityEngine;
using Xunit;

public class KaisouModeTests : SceneTest
{
    private readonly CameraMoveButton move;
    private readonly Transform mainCamera;

    public KaisouModeTests()
    {
        Start("KaisouMode");
        move = GameObject.Find("CameraMoveButton").GetComponent<CameraMoveButton>();
        mainCamera = GameObject.Find("Main Camera").transform;
        move.MyCameraSizeSlider.value = 2;
        move.SetCameraSize();
    }

    [Fact]
    public void PlRangeTextShowsTheSliderAsAFactor()
    {
        BattleSystem bs = BattleSystem.GetBattleSystem;
        bs.MyPL_Range.value = 0.5f;
        bs.SetKaisouModePLRangeTxt();
        Assert.Equal("0.5x", bs.PLRangeTxt.text);
        bs.MyPL_Range.value = 1.5f;
        bs.SetKaisouModePLRangeTxt();
        Assert.Equal("1.5x", bs.PLRangeTxt.text);
    }

    [Fact]
    public void DragOnMoveAreaPansTheCameraAndReleaseHoldsIt()
    {
        // Through UICamera this point maps to y ≈ 3.33, above the MoveArea box (y -5 to -3), so no
        // drag may start.
        Input.mousePosition = new Vector3(960, 900, 0);
        Input.ButtonDown = 0;
        Engine.Frame(0.02f);
        Assert.False(move.CanMove);

        Input.mousePosition = new Vector3(960, 100, 0);
        Input.ButtonDown = 0;
        Engine.Frame(0.02f);
        Assert.True(move.CanMove);
        Assert.False(Cursor.visible);
        for (int i = 0; i < 4; i++)
        {
            Input.MouseX = 1;
            Input.MouseY = -1;
            Engine.Frame(0.02f);
        }
        Assert.Equal(0.6f, mainCamera.position.x, 4);
        Assert.Equal(-0.6f, mainCamera.position.y, 4);

        Input.ButtonUp = 0;
        Engine.Frame(0.02f);
        Assert.False(move.CanMove);
        Assert.True(Cursor.visible);
        Assert.Equal(mainCamera.position, move.MyCameraLockPos);

        // Moving the camera by hand and running one frame checks that it is put back at
        // MyCameraLockPos.
        mainCamera.position = new Vector3(0, 0, -10);
        Engine.Frame(0.02f);
        Assert.Equal(move.MyCameraLockPos, mainCamera.position);
    }

    [Fact]
    public void ZoomSetsTheSizeAndTheCameraStaysWithinItsBounds()
    {
        move.MyCameraSizeSlider.value = 3;
        move.SetCameraSize();
        Assert.Equal(3f, mainCamera.GetComponent<Camera>().orthographicSize);

        move.MyCameraLockPos = new Vector3(5, -5, -10);
        Engine.Frame(0.02f);
        Assert.Equal(0.96f, mainCamera.position.x, 4);
        Assert.Equal(-0.54f, mainCamera.position.y, 4);
        move.MyCameraLockPos = new Vector3(-5, 5, -10);
        Engine.Frame(0.02f);
        Assert.Equal(-0.96f, mainCamera.position.x, 4);
        Assert.Equal(0.54f, mainCamera.position.y, 4);
    }

    [Fact]
    public void LockClickPlacesTheMarkerAndMovesTheCameraThere()
    {
        move.SetLock();
        // The frame lets the scripts react to SetLock before the image and text are checked.
        Engine.Frame(0.02f);
        Assert.True(move.MyImage.enabled);
        Assert.True(move.MyText.enabled);

        // Through the main camera at (0, 0) with size 2, this point is x = (1440/1920 − 0.5) × 2 ×
        // 2 × 1920/1080 ≈ 1.7778 and y = (810/1080 − 0.5) × 2 × 2 = 1.
        Scenes.Click(1440, 810);
        Vector3 mark = GameObject.Find("LockMark(Clone)").transform.position;
        Assert.Equal(1.7778f, mark.x, 3);
        Assert.Equal(1f, mark.y, 3);
        Assert.Equal(mark.x, mainCamera.position.x);
        Assert.Equal(mark.y, mainCamera.position.y);
        Assert.False(move.MyImage.enabled);
        Assert.False(move.LockBool);
    }
}
