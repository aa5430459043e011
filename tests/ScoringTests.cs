/*
 * Exercises ScoreManager and the related profile values during a run: combo counting and its
 * timeout, score and bonus totals, coins by animal kind and game level, game over raising the best
 * score and level, kill money, and the quest status text. Frames(n) advances the game n frames, so
 * every timeout here is counted in frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoringTests : SceneTest
{
	static string Text(string path)
	{
		return Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void ScoreManagerScoresAComboOfKillsSavesAndFoxes()
	{
		StartRun();
		ScoreManager score = ScoreManager.Instance;
		// One combo hit shows combo 1 and a bonus of +60. A kill, a save and a fox then total 660
		// score with a combo bonus of 100, and a kind-3 wolf gives 3 coins and a bonus of 6.
		score.CheckCombo(true, 1);
		Assert.Equal("1 [ffc800]连击[-]", Text("Combo Label"));
		Assert.Equal("+ 60", Text("Bonus Score Label"));
		score.AddScore(1);
		score.AddSaveScore();
		score.AddFoxScore();
		Assert.Equal(660, score.GetGameScore());
		Assert.Equal(100, score.GetComboBonus());
		score.GetCoin("wolf", 3);
		Assert.Equal(3, score.p_getCoin.Value);
		Assert.Equal(6, score.GetBonusScore());
		// The score label only updates once a frame has run.
		Frames(1);
		Assert.Equal("660", Text("Score Label"));

		// After 160 frames the combo drops to 0, while the best combo keeps 1.
		Frames(160);

		Assert.Equal(0, score.GetComboCount());
		Assert.Equal(1, score.p_bestCombo.Value);
	}

	[Fact]
	public void AHitWithinThreeSecondsKeepsTheCombo()
	{
		StartRun();
		ScoreManager score = ScoreManager.Instance;
		score.CheckCombo(true);
		// A second hit 140 frames after the first keeps the combo at 2, and CheckCombo(false) does
		// not reset it. 140 frames after that last hit it is still 2, and at 160 it is 0, so the
		// window ends between 140 and 160 frames after the last hit.
		Frames(140);
		score.CheckCombo(true);
		score.CheckCombo(false);
		Frames(140);
		Assert.Equal(2, score.GetComboCount());
		Frames(20);
		Assert.Equal(0, score.GetComboCount());
		score.CheckCombo(true);
		Frames(160);
		// The single hit after the reset leaves the best at 2.
		Assert.Equal(2, score.p_bestCombo.Value);
	}

	[Fact]
	public void CoinsAndBonusFollowKindAndLevel()
	{
		Data.gameLevel.Value = 3;
		StartRun();
		ScoreManager score = ScoreManager.Instance;
		// Each call overwrites p_getCoin with its own award, as the non-rising values 1, 2, 1, 3,
		// 2 for kinds 0 to 4 show.
		int[] wolf = Enumerable.Range(0, 5).Select(kind =>
		{
			score.GetCoin("wolf", kind);
			return score.p_getCoin.Value;
		}).ToArray();
		Assert.Equal(new[] { 1, 2, 1, 3, 2 }, wolf);
		score.GetCoin("fox");
		Assert.Equal(13, score.p_getCoin.Value);
		// The bird call leaves p_getCoin at the fox's 13.
		score.GetCoin("bird");
		Assert.Equal(13, score.p_getCoin.Value);
		// After 1501 frames a sheep gives 2.
		Frames(1501);
		score.GetCoin("sheep");
		Assert.Equal(2, score.p_getCoin.Value);
		for (int i = 0; i < 5; i++)
		{
			score.AddFoxScore();
		}
		Assert.Equal(75, score.GetBonusScore());
	}

	[Fact]
	public void GameOverRaisesTheLevelToWhatTheBestScoreEarns()
	{
		StartRun();
		// Twenty-five fox scores give a best of 12500, level 3 and 50 percent toward the next
		// level. The weaker second run lowers neither the best score nor the level.
		for (int i = 0; i < 25; i++)
		{
			ScoreManager.Instance.AddFoxScore();
		}
		ScoreManager.Instance.CheckCombo(true);
		Game.GameOver();
		Assert.Equal(12500, Data.bestScore.Value);
		Assert.Equal(3, Data.gameLevel.Value);
		Assert.Equal(1, Data.BestCombo);
		Assert.Equal(50, UIController.Instance.CharacterLevelPercent);
		Assert.Equal("12500", Text("UI Game Over/Panel/BestLabel"));
		Tap("UI Game Controller", "BackMain");
		StartRun();
		ScoreManager.Instance.AddFoxScore();
		Game.GameOver();
		Assert.Equal(12500, Data.bestScore.Value);
		Assert.Equal(3, Data.gameLevel.Value);
		Tap("UI Game Controller", "BackMain");
		Assert.Equal("Lv. 3", Text("Character Level/Count"));
		Assert.Equal("50 %", Text("Character Level/Percent Count"));
	}

	[Fact]
	public void KillMoneyIsCreditedOnce()
	{
		// Kill money and fox coins go straight to money, giving 14, and leave gainedMoney at 0.
		Data.AddKillMoney(5);
		Data.AddKillMoney(1);
		Data.AddFoxCoin();
		Assert.Equal(14, Data.myMoney.Value);
		Assert.Equal(0, Data.gainedMoney);
		Assert.Equal(3, Data.getWolfMoney(1));
		Data.gainedMoney = 7;
		// The second call adds nothing: money goes from 14 to 21, so one call of 7 credits it and
		// zeroes gainedMoney.
		Data.addGainedMoney();
		Data.addGainedMoney();
		Assert.Equal(21, Data.myMoney.Value);
	}

	[Fact]
	public void QuestTextShowsTheCountAgainstTheTarget()
	{
		StartRun();
		UIGameController hud = UIGameController.Instance;
		Game.currentStage = 1;
		Game.p_hitWolfNum.Value = 4;
		// On stage 1, quest 0 shows wolf kills against a target of 10, quest 1 shows a plain
		// count, and quest index 2 gives an empty string.
		Game.questCounts[1] = 3;
		Assert.Equal("消灭狼 4/10", hud.getQuestStateText(0));
		Assert.Equal("被抓走的羊 3", hud.getQuestStateText(1));
		Assert.Equal("", hud.getQuestStateText(2));
	}

	[Fact]
	public void QuestTextIsClampedAtTheTarget()
	{
		StartRun();
		UIGameController hud = UIGameController.Instance;
		Game.currentStage = 1;
		// Kill counts above 10 still show 10/10. Quest 1 at 11 on stage 1, and skill use at 27 on
		// stage 9, switch to the " >0" form.
		Game.p_hitWolfNum.Value = 10;
		Assert.Equal("消灭狼 10/10", hud.getQuestStateText(0));
		Game.p_hitWolfNum.Value = 12;
		Assert.Equal("消灭狼 10/10", hud.getQuestStateText(0));
		Game.questCounts[1] = 11;
		Assert.Equal("被抓走的羊  >0", hud.getQuestStateText(1));
		Game.currentStage = 9;
		Game.skillUsedCount = 26;
		Assert.Equal("使用技能 26", hud.getQuestStateText(1));
		Game.skillUsedCount = 27;
		Assert.Equal("使用技能  >0", hud.getQuestStateText(1));
		Assert.Equal("", hud.getQuestStateText(-1));
	}

	[Fact]
	public void QuestTextNamesTheQuestOfTheStagePanel()
	{
		StartRun();
		Transform panel = UIController.Instance.m_stagePanel.transform;
		// For each of the 30 stages, the first word of each stage panel quest label must match the
		// first word of the HUD text for the same quest index.
		for (int stage = 1; stage <= 30; stage++)
		{
			Game.currentStage = stage;
			UIController.Instance.setupStagePanel(stage);
			for (int i = 0; i < Game.questCountOfStage(stage); i++)
			{
				string shown = panel.FindChild("Quest" + (i + 1) + "Label").GetComponent<UILabel>().text;
				Assert.Equal(shown.Split(' ')[0], UIGameController.Instance.getQuestStateText(i).Split(' ')[0]);
			}
		}
	}
}
