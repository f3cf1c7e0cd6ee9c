/*
 * Exercises BattleSystem across stage, title and game-over scenes through the SceneTest helpers:
 * Start loads a scene and returns its BattleSystem, Scenes.Play advances time, Engine.Frame runs
 * one frame, and Scenes.Count, GameObject.Find and Engine.Scene inspect what was spawned. Most
 * tests set public fields such as MyComboInt, Htime or NowHP directly, then advance time or call a
 * method and check the resulting state, the saved stage or SceneManager.RequestedScene. Several
 * tests depend on an earlier Start in the same test, such as settings written on Title or the
 * stage last started.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StageTests : SceneTest
{
    [Fact]
    public void MonstersSpawnOnTheTimerAndNotInHtimeAtComboHundredOrOutsideBattle()
    {
        BattleSystem bs = Start("Stage_1");
        // No monster by 1.9 seconds but one by 2.1, so the first spawn falls between those times.
        Scenes.Play(1.9f);
        Assert.Equal(0, Scenes.Count("Monster_1(Clone)"));
        Scenes.Play(0.2f);
        Assert.Equal(1, Scenes.Count("Monster_1(Clone)"));
        Transform monster = GameObject.Find("Monster_1(Clone)").transform;
        // At combo 0 a monster spawns at height 0, six units to one side, with localScale.x of -1
        // on the left and 1 on the right.
        Assert.Equal(0f, monster.position.y);
        Assert.Equal(monster.position.x < 0 ? -1f : 1f, monster.localScale.x);
        Assert.Equal(6f, System.Math.Abs(monster.position.x));

        // Each of the three 6-second windows (Htime on, combo 100, BattleStart off with KaisouMode
        // on) would otherwise be long enough for more spawns, so a count still at 1 shows each
        // condition blocks the spawn timer.
        bs.Htime = true;
        Scenes.Play(6);
        bs.Htime = false;
        bs.MyComboInt = 100;
        Scenes.Play(6);
        bs.MyComboInt = 0;
        bs.BattleStart = false;
        bs.KaisouMode = true;
        Scenes.Play(6);
        Assert.Equal(1, Scenes.Count("Monster_1(Clone)"));
    }

    [Theory]
    [InlineData(5, 1, 5f)]
    [InlineData(15, 1, 5f)]
    [InlineData(25, 1, 4f)]
    [InlineData(35, 2, 4f)]
    [InlineData(55, 3, 3.5f)]
    [InlineData(65, 4, 3.5f)]
    [InlineData(85, 5, 3f)]
    public void ComboTierPicksMonsterTypesIntervalAndPlace(int combo, int types, float interval)
    {
        BattleSystem bs = Start("Stage_1");
        bs.MyComboInt = combo;
        // Setting MonsterMarkCT just above zero makes the timer expire on every 0.02-second frame,
        // so each frame spawns a monster and reloads the timer to the tier interval; 80 spawns
        // give every allowed type a chance to appear.
        for (int i = 0; i < 80; i++)
        {
            bs.MonsterMarkCT = 0.001f;
            Engine.Frame(0.02f);
            Assert.Equal(interval, bs.MonsterMarkCT);
        }

        HashSet<string> seen = new HashSet<string>();
        foreach (GameObject monster in Engine.Scene)
        {
            if (monster.name.StartsWith("Monster_") == false)
            {
                continue;
            }
            seen.Add(monster.name);
            Vector3 p = monster.transform.position;
            // Monsters carrying Teki_1_E skip the side-spawn rules and sit exactly on the
            // Monster_5_Pos entry picked by their Move_ID.
            Teki_1_E fixedMonster = monster.GetComponent<Teki_1_E>();
            if (fixedMonster != null)
            {
                Assert.Equal(bs.Monster_5_Pos[fixedMonster.Move_ID].position, p);
                continue;
            }
            Assert.Equal(6f, System.Math.Abs(p.x));
            Assert.Equal(p.x < 0 ? -1f : 1f, monster.transform.localScale.x);
            // Above combo 10 the height is chosen within -1.3 to 2 and is expected not to be
            // exactly 0; at 10 or below it stays 0.
            if (combo > 10)
            {
                Assert.InRange(p.y, -1.3f, 2f);
                Assert.NotEqual(0f, p.y);
            }
            else
            {
                Assert.Equal(0f, p.y);
            }
        }
        // For example combo 35 allows 2 types, so exactly two names are seen and Monster_2(Clone)
        // is among them.
        Assert.Equal(types, seen.Count);
        Assert.Contains("Monster_" + types + "(Clone)", seen);
    }

    [Theory]
    [InlineData("Stage_1", 85, 0, 0)]
    [InlineData("Stage_2", 0, 1, 1)]
    [InlineData("Stage_2", 25, 1, 2)]
    [InlineData("Stage_2", 45, 2, 2)]
    [InlineData("Stage_3", 65, 2, 3)]
    [InlineData("Stage_2", 85, 2, 3)]
    public void BMonstersComeFromStageTwoCappedByComboTier(string stage, int combo, int atEightSeconds, int atThirtySeconds)
    {
        BattleSystem bs = Start(stage);
        bs.MyComboInt = combo;
        // Stage_1 never spawns MonsterB; on Stage_2 at combo 0 one appears by 8.1 seconds and the
        // count stays 1 at 30 seconds, while combo 25 lets a second one arrive later and combo 45
        // or more allows two by 8.1 seconds.
        Scenes.Play(8.1f);
        Assert.Equal(atEightSeconds, Scenes.Count("MonsterB(Clone)"));
        Scenes.Play(22);
        Assert.Equal(atThirtySeconds, Scenes.Count("MonsterB(Clone)"));
    }

    [Fact]
    public void HpRegeneratesAndPlDrainsWithinBoundsPausedInHtime()
    {
        BattleSystem bs = Start("Stage_1");
        bs.NowHP = 100;
        bs.NowPL = 10;
        // One second takes HP from 100 to 103 and PL from 10 to 8.7, that is +3 and -1.3 per
        // second, and each bar fills to its value divided by 200.
        Scenes.Play(1);
        Assert.Equal(103f, bs.NowHP, 2);
        Assert.Equal(8.7f, bs.NowPL, 2);
        Assert.Equal(bs.NowHP / 200, Get<Image>("HP_Canvas/HP_Sita _上地").fillAmount);
        Assert.Equal(bs.NowPL / 200, Get<Image>("HP_Canvas/PL_Sita _上地").fillAmount);

        bs.NowHP = 199.9f;
        bs.NowPL = 0.1f;
        // Both values are clamped, HP at 200 on top and PL at 0 underneath.
        Scenes.Play(1);
        Assert.Equal(200f, bs.NowHP);
        Assert.Equal(0f, bs.NowPL);

        bs.Htime = true;
        bs.NowHP = 50;
        bs.NowPL = 50;
        // During Htime neither value changes, yet the PL bar is still refreshed to 50 / 200 =
        // 0.25.
        Scenes.Play(1);
        Assert.Equal(50f, bs.NowHP);
        Assert.Equal(50f, bs.NowPL);
        Assert.Equal(0.25f, Get<Image>("HP_Canvas/PL_Sita _上地").fillAmount);
    }

    [Theory]
    [InlineData("Stage_1", true, 1f, 40.5f, 10f, 25f)]
    [InlineData("Stage_1", false, 1f, 81f, 20f, 60f)]
    [InlineData("KaisouMode", true, 1.5f, 60.75f, 15f, 25f)]
    public void DamageByModeAndGameOverAtZeroHp(string scene, bool easy, float range, float pl, float hpLoss, float zeccyou)
    {
        BattleSystem title = Start("Title");
        // The easy-mode choice is saved from the Title scene with SetConfigC_Writer and read by
        // the stage started next.
        title.EasyModeToggle.isOn = easy;
        title.SetConfigC_Writer();
        BattleSystem bs = Start(scene);
        if (bs.KaisouMode)
        {
            bs.MyPL_Range.value = range;
        }

        // A 30-point hit gives PL 40.5 and HP loss 10 in easy mode, and PL 81 and HP loss 20
        // otherwise; in KaisouMode with range 1.5 both easy results are multiplied by 1.5 (60.75
        // and 15), while the zeccyou damage stays 25.
        bs.SetDamage(30);
        Assert.Equal(pl, bs.NowPL, 3);
        Assert.Equal(200 - hpLoss, bs.NowHP, 3);
        bs.SetZeccyouDamage();
        Assert.Equal(200 - hpLoss - zeccyou, bs.NowHP, 3);
        Assert.False(bs.IsGameOver);

        // A hit that takes HP from 1 to zero or below sets IsGameOver and plays the ON state on
        // GameOverSprite.
        bs.NowHP = 1;
        bs.SetDamage(30);
        Assert.True(bs.IsGameOver);
        Assert.Equal("ON", Get<Animator>("GameOverSprite").PlayedState);
    }

    [Fact]
    public void ComboTextShowsEachHitAndHundredClearsTheStage()
    {
        BattleSystem bs = Start("Stage_1");
        bs.SetComboInt(new Vector3(1, 2, 0));
        GameObject text = GameObject.Find("ComboText(Clone)");
        Assert.Equal("1 Combo!", text.GetComponent<TextMesh>().text);
        Assert.Equal(new Vector3(1, 2, 0), text.transform.position);

        // From 98 the first call reaches 99 and does not end the stage; the second reaches 100,
        // draws its text at scale 1.3, plays On on END_Canvas and saves stage 1.
        bs.MyComboInt = 98;
        bs.SetComboInt(new Vector3(0, 0, 0));
        Assert.Null(Get<Animator>("END_Canvas").PlayedState);
        bs.SetComboInt(new Vector3(0, 0, 0));
        TextMesh last = Engine.Scene[Engine.Scene.Count - 1].GetComponent<TextMesh>();
        Assert.Equal("100 Combo!", last.text);
        Assert.Equal(1.3f, last.transform.localScale.x);
        Assert.Equal("On", Get<Animator>("END_Canvas").PlayedState);
        Assert.Equal(1f, SavedStage());
    }

    [Theory]
    [InlineData(0, "Stage_1", 1)]
    [InlineData(2, "Stage_3", 3)]
    [InlineData(1, "Stage_2", 2)]
    [InlineData(2, "Stage_1", 2)]
    [InlineData(3, "Stage_2", 3)]
    public void StageClearOnlyRaisesProgress(int saved, string stage, float expected)
    {
        // Progress is written on Title first; clearing stage N saves N only when it exceeds the
        // saved value, so clearing Stage_1 with 2 saved leaves 2.
        Start("Title").Save_SetStageID_Writer(saved);
        BattleSystem bs = Start(stage);
        bs.MyComboInt = 99;
        bs.SetComboInt(new Vector3(0, 0, 0));
        Assert.Equal(expected, SavedStage());
    }

    [Theory]
    [InlineData("Stage_2", 1, 0, "GameOver")]
    [InlineData("Stage_3", 1, 2, "GameOver3")]
    [InlineData("Stage_1", 2, 1, "GameOver2")]
    [InlineData("Stage_1", 0, -1, null)]
    public void HDamageSwapsThePlayerMeshAndPicksTheGameOverScene(string stage, int h, int mesh, string gameOver)
    {
        // The mesh index depends on stage and H damage kind: Stage_2 with H_1 uses 0, Stage_3 with
        // H_1 uses 2, Stage_1 with H_2 uses 1, and the game-over scene name follows that index;
        // with no H damage the normal mesh stays on and GotoGameOver requests no scene.
        BattleSystem bs = Start(stage);
        if (h == 1)
        {
            bs.SetDamage_H_1();
        }
        else if (h == 2)
        {
            bs.SetDamage_H_2();
        }
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i == mesh, bs.PlayerMesh_H[i].enabled);
            Assert.Equal(i == mesh ? "H_A" : null, bs.PlayerMesh_H[i].GetComponent<Animator>().PlayedState);
        }
        Assert.Equal(mesh < 0, bs.PlayerMesh.enabled);

        bs.GotoGameOver();
        Assert.Equal(gameOver, SceneManager.RequestedScene);
    }

    [Fact]
    public void GotoTitlePlaysTheSoundAndLoadsTitle()
    {
        BattleSystem bs = Start("Stage_1");
        bs.GotoTitle();
        Assert.Equal(1, Scenes.Count("SE(Clone)"));
        Assert.Equal("Title", SceneManager.RequestedScene);
    }

    [Theory]
    [InlineData("Stage_1")]
    [InlineData("Stage_2")]
    [InlineData("Stage_3")]
    [InlineData(null)]
    public void RetryFromGameOverReloadsTheStageLastStarted(string stage)
    {
        Start("Title");
        if (stage != null)
        {
            Start(stage);
        }
        BattleSystem bs = Start("GameOver");
        Assert.Equal("H_A", bs.OverAnim[0].PlayedState);
        // The retry target is the stage started before the GameOver scene; if only Title was
        // started, the requested scene is null.
        bs.GotoRetry();
        Assert.Equal(1, Scenes.Count("SE(Clone)"));
        Assert.Equal(stage, SceneManager.RequestedScene);
    }

    [Fact]
    public void AttackEffectAppearsAtThePlayersHitPosition()
    {
        BattleSystem bs = Start("Stage_1");
        bs.SetAtkEff();
        Assert.Equal(bs.PlayerHitPos.position, GameObject.Find("AtkEff(Clone)").transform.position);
    }

    [Fact]
    public void ComboTextIsHeldOnScreenRisesFadesAndGoes()
    {
        BattleSystem bs = Start("Stage_1");
        // Texts spawned at x 7 and -7 are held at 5.1 and -5.1 so they stay on screen.
        bs.SetComboInt(new Vector3(7, 0, 0));
        bs.SetComboInt(new Vector3(-7, 0, 0));
        Scenes.Play(0.5f);
        Assert.Equal(2, Scenes.Count("ComboText(Clone)"));
        TextMesh right = GameObject.Find("ComboText(Clone)").GetComponent<TextMesh>();
        Assert.Equal(5.1f, right.transform.position.x);
        // After 0.5 seconds the text has risen 0.5 units and its alpha has dropped to 0.5; by 1.1
        // seconds all combo texts are removed.
        Assert.Equal(0.5f, right.transform.position.y, 2);
        Assert.Equal(0.5f, right.color.a, 2);
        Assert.Equal(-5.1f, Engine.Scene[Engine.Scene.Count - 1].transform.position.x);

        Scenes.Play(0.6f);
        Assert.Equal(0, Scenes.Count("ComboText(Clone)"));
    }
}
