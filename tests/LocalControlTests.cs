/*
 * Checks the audio switches, the best records, score clamping and rounding, survival level bands,
 * unlock flags and stored integers that Local exposes. Tests set values, call NextStart to boot
 * the Empty scene again and then read them back. A check made after a NextStart therefore shows
 * what survives a new start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LocalControlTests : Fresh
{
	static void NextStart() { Player.Boot("Empty"); }

	[Fact]
	public void MusicAndSoundSettingsAreKeptAndHonoured()
	{
		NextStart();
		AudioClip clip = new AudioClip { name = "Song" };
		Local.MUSIC_ON = false;
		Local.SOUND_ON = false;
		NextStart();
		Assert.False(Local.MUSIC_ON);
		Assert.False(Local.SOUND_ON);
		Local.PlayMusic(clip);
		Local.PlaySound(clip);
		Local.PlayLoopSound(clip);
		// With music off the music source must not play. With sound off no sound objects may be
		// created at all, so both stay null.
		Assert.False(Local.MusicObject.audio.isPlaying);
		Assert.Null(Local.SoundObject);
		Assert.Null(Local.SoundObjectLoop);

		Local.MUSIC_ON = true;
		Local.SOUND_ON = true;
		Local.PlayMusic(clip);
		Local.PlaySound(clip);
		Local.PlayLoopSound(clip);
		Assert.True(Local.MusicObject.audio.isPlaying);
		// The same clip object must come back as the source's last one-shot sound, proving
		// PlaySound went through SoundObject.
		Assert.Same(clip, Local.SoundObject.audio.lastOneShot);
		Assert.True(Local.SoundObjectLoop.audio.isPlaying);
		Local.PauseMusic(true);
		Assert.False(Local.MusicObject.audio.isPlaying);
		Local.PauseMusic(false);
		Assert.True(Local.MusicObject.audio.isPlaying);
		Local.StopMusic();
		Assert.False(Local.MusicObject.audio.isPlaying);
	}

	[Fact]
	public void RecordsKeepTheBestAndScoreIsClampedAndRoundedHalfUp()
	{
		NextStart();
		Local.SaveRecord(GameType.Mora, 40);
		Local.SaveRecord(GameType.Mora, 30);
		// A lower score does not replace a record: saving 40 and then 30 leaves 40.
		Assert.Equal(40, Local.GetRecord(GameType.Mora));

		Local.SCORE = -3;
		// SCORE is held between 0 and 100: -3 reads back as 0 and 140 as 100.
		Assert.Equal(0, Local.SCORE);
		Local.SCORE = 140;
		Assert.Equal(100, Local.SCORE);

		Local.GetGameType = GameType.Color;
		Local.SCORE = 60.5f;
		Local.SaveRecord();
		// The record rounds halves up, so 60.5 becomes 61, where Mathf.RoundToInt(60.5) would give
		// 60.
		Assert.Equal(61, Local.GetRecord(GameType.Color));
		NextStart();
		Assert.Equal(61, Local.GetRecord(GameType.Color));
		Assert.Equal(40, Local.GetRecord(GameType.Mora));
	}

	[Fact]
	public void SurvivalLevelBandsFollowCountAndSpeed()
	{
		NextStart();
		int count, speed;
		// Each probe resets first, so counts and times from an earlier probe don't carry over.
		Local.ResetSurvivalScore();
		for (int i = 0; i < 31; i++) Local.AddQuestCounts();
		Local.AddSurvivalTime(15);
		Local.GetSurvivalLevel(out count, out speed);
		Assert.Equal(3, count);
		Assert.Equal(10, speed);

		Local.ResetSurvivalScore();
		for (int i = 0; i < 150; i++) Local.AddQuestCounts();
		Local.AddSurvivalTime(150 * 2);
		Local.GetSurvivalLevel(out count, out speed);
		Assert.Equal(10, count);
		Assert.Equal(7, speed);

		Local.ResetSurvivalScore();
		Local.AddQuestCounts();
		Local.AddSurvivalTime(5);
		Local.GetSurvivalLevel(out count, out speed);
		Assert.Equal(0, count);
		Assert.Equal(1, speed);
	}

	[Fact]
	public void UnlocksAndDataAreStoredAndReadBack()
	{
		NextStart();
		// PlayCount is 1 on the first start and 2 on the next, so each boot counts one play.
		Assert.Equal(1, Local.LoadIntData("PlayCount"));
		int fired = 0;
		Local.UpdateLockState += () => fired++;
		Assert.True(Local.IsIAPLock);
		Local.UnlockFB();
		Local.UnlockIAP();
		Local.StoreIntData("Coins", 7);
		// The two unlocks must raise UpdateLockState once each, and StoreIntData must not raise
		// it.
		Assert.Equal(2, fired);
		Assert.False(Local.IsFBLock);
		Assert.False(Local.IsIAPLock);
		Assert.Equal(1, Local.NewUnlockState);

		NextStart();
		Assert.Equal(2, Local.LoadIntData("PlayCount"));
		Assert.False(Local.IsIAPLock);
		Assert.Equal(1, Local.LoadIntData("FBLock"));
		Assert.Equal(1, Local.NewUnlockState);
		Assert.Equal(7, Local.LoadIntData("Coins"));
		// Clearing the new-unlock state must also survive a restart, so NewUnlockState reads 0
		// afterwards.
		Local.SetNewState(false);
		NextStart();
		Assert.Equal(0, Local.NewUnlockState);

		GameObject old = new GameObject("Old");
		Local.SetDestroyObjects(new[] { old });
		Local.DestroyOldObjects();
		// Destroyed objects compare equal to null through the overloaded ==, and the list must be
		// emptied to null.
		Assert.True(old == null);
		Assert.Null(Local.DESTROY_OBJECTS);
	}

	[Fact]
	public void FBLockCheckHidesItsObjectAndItunesLinkLogs()
	{
		NextStart();
		GameObject badge = new GameObject("FBBadge");
		badge.AddComponent<FBLockStateCheck>();
		// The object must already be inactive right after AddComponent, with no frame run.
		Assert.False(badge.activeSelf);
		ItunesLink.GoToItunes();
		Assert.Equal("buy", Host.Log.Last());
	}
}
