/*
 * Checks Title-scene persistence by reading the raw save files through DataFile. The first Start
 * writes defaults, and later Starts load them back into sliders, audio volumes and BattleSystem
 * fields. The tests also cover the filter-mode buttons, which Title reapplies each frame, and the
 * static GetBattleSystem lookup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : SceneTest
{
    [Fact]
    public void FirstStartWritesSaveAndConfigAndHidesTitleButtonUntilStageOne()
    {
        BattleSystem bs = Start("Title");

        Assert.Equal(0f, SavedStage());
        byte[] config = DataFile("MyConfig.dat");
        // MyConfig.dat holds three floats at offsets 0, 4 and 8 (BGM, SE and voice volume,
        // defaults 0.4, 0.5 and 0.6), then an Int32 at offset 12 that defaults to 1.
        Assert.Equal(new float[] { 0.4f, 0.5f, 0.6f }, new float[] { BitConverter.ToSingle(config, 0), BitConverter.ToSingle(config, 4), BitConverter.ToSingle(config, 8) });
        Assert.Equal(1, BitConverter.ToInt32(config, 12));
        // MyConfigB.dat and MyConfigC.dat are single bytes, defaulting to 0 and to 1 (easy mode
        // on).
        Assert.Equal(new byte[] { 0 }, DataFile("MyConfigB.dat"));
        Assert.Equal(new byte[] { 1 }, DataFile("MyConfigC.dat"));
        Assert.False(bs.MyTaitoruButton.enabled);
        Assert.False(bs.MyTaitoruText.enabled);

        // The title button stays hidden while the saved stage is 0 and appears once stage 1 has
        // been saved.
        bs.Save_SetStageID_Writer(1);
        bs = Start("Title");
        Assert.True(bs.MyTaitoruButton.enabled);
        Assert.True(bs.MyTaitoruText.enabled);
    }

    [Fact]
    public void FirstStartWithoutEasyModeToggleStoresTheDefaultForTheNextStart()
    {
        // Starting a stage first still writes the easy-mode default, so the next Title start shows
        // the toggle on.
        Start("Stage_1");
        Assert.Equal(new byte[] { 1 }, DataFile("MyConfigC.dat"));

        BattleSystem bs = Start("Title");
        Assert.True(bs.EasyModeToggle.isOn);
    }

    [Fact]
    public void SecondStartRestoresSavedSettingsWithConfigBDecidingTheFilter()
    {
        BattleSystem bs = Start("Title");
        MoveSliders(0.1f, 0.2f, 0.3f);
        bs.MyHukuMode = 2;
        // NowFilterModeID is set but only SetConfig_Writer and SetConfigC_Writer run, so after the
        // restart it comes back false; only SetConfigB_Writer stores it.
        bs.NowFilterModeID = true;
        bs.EasyModeToggle.isOn = false;
        bs.SetConfig_Writer();
        bs.SetConfigC_Writer();

        bs = Start("Title");
        Assert.Equal(0.1f, Get<Slider>("SystemButtonCanvas/BGMSlider").value);
        Assert.Equal(0.1f, Get<AudioSource>("Main Camera").volume);
        Assert.Equal(0.2f, Get<Slider>("SystemButtonCanvas/SESlider").value);
        Assert.Equal(0.2f, bs.MySE);
        Assert.Equal(0.3f, Get<Slider>("SystemButtonCanvas/VoiceSlider").value);
        Assert.Equal(0.3f, bs.MyVoice);
        Assert.Equal(2, bs.MyHukuMode);
        Assert.False(bs.NowFilterModeID);
        Assert.False(bs.EasyModeToggle.isOn);

        bs.NowFilterModeID = true;
        bs.SetConfigB_Writer();
        bs = Start("Title");
        Assert.True(bs.NowFilterModeID);
    }

    [Fact]
    public void VolumeSlidersSetTheVolumesAndConfigWriterSavesThem()
    {
        BattleSystem bs = Start("Title");
        // Moving the sliders alone changes nothing; the Set*Vol calls copy the values to the
        // camera's AudioSource, MySE and MyVoice.
        MoveSliders(0.7f, 0.8f, 0.9f);
        bs.SetBGMVol();
        bs.SetSEVol();
        bs.SetVoiVol();
        bs.SetConfig_Writer();

        Assert.Equal(0.7f, Get<AudioSource>("Main Camera").volume);
        Assert.Equal(0.8f, bs.MySE);
        Assert.Equal(0.9f, bs.MyVoice);
        byte[] config = DataFile("MyConfig.dat");
        Assert.Equal(0.7f, BitConverter.ToSingle(config, 0));
        Assert.Equal(0.9f, BitConverter.ToSingle(config, 8));
    }

    [Fact]
    public void FilterButtonsSetEveryTextureAndIconAndTitleReappliesEachFrame()
    {
        BattleSystem bs = Start("Title");
        bs.SetPoint_Button();
        Assert.All(bs._Texture, t => Assert.Equal(FilterMode.Point, t.filterMode));
        Assert.True(bs.MyFilterModeImage[0].enabled);
        Assert.False(bs.MyFilterModeImage[1].enabled);

        bs.Trilinear_Button();
        Assert.All(bs._Texture, t => Assert.Equal(FilterMode.Trilinear, t.filterMode));
        Assert.False(bs.MyFilterModeImage[0].enabled);
        Assert.True(bs.MyFilterModeImage[1].enabled);

        bs._Texture[1].filterMode = FilterMode.Point;
        bs.MyFilterModeImage[0].enabled = true;
        // After one frame Title has put every texture back to the last chosen filter and restored
        // the matching icon, undoing the manual changes.
        Engine.Frame(0.02f);
        Assert.Equal(FilterMode.Trilinear, bs._Texture[1].filterMode);
        Assert.False(bs.MyFilterModeImage[0].enabled);
    }

    [Fact]
    public void GetBattleSystemFindsTheCurrentScenesBattleSystem()
    {
        BattleSystem title = Start("Title");
        // After each Start, GetBattleSystem returns the instance from the scene just loaded.
        Assert.Same(title, BattleSystem.GetBattleSystem);

        BattleSystem stage = Start("Stage_1");
        Assert.Same(stage, BattleSystem.GetBattleSystem);
    }

    /// <summary>
    /// Only sets slider values; the volumes change when Set*Vol is called or on the next Start.
    /// </summary>
    private static void MoveSliders(float bgm, float se, float voice)
    {
        Get<Slider>("SystemButtonCanvas/BGMSlider").value = bgm;
        Get<Slider>("SystemButtonCanvas/SESlider").value = se;
        Get<Slider>("SystemButtonCanvas/VoiceSlider").value = voice;
    }
}
