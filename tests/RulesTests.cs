/*
 * Checks the shared building blocks on bare objects, with no scene loaded: each test adds
 * components through Add, advances the engine by Step or RunFor, and then reads recorded calls,
 * log lines or state. The FSM and animation tests use small subclasses that record what the base
 * class calls on them. The last test waits until the bundle manifest is present before it loads
 * anything.
 */
using System.Collections.Generic;
using System.Linq;
using LantaRa;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
	/// <summary>An FSM with states A, B, C and the transitions A->B (with a handler) and B->C.</summary>
	class StepsFsm : FSM
	{
		/// <summary>
		/// Each handler appends its name here, so the test can compare exact call orders.
		/// </summary>
		public readonly List<string> m_lSteps = new List<string>();

		public void Build()
		{
			AddState("A", () => m_lSteps.Add("enter A"), () => m_lSteps.Add("update A"), () => m_lSteps.Add("exit A"));
			AddState("B", () => m_lSteps.Add("enter B"), null, () => m_lSteps.Add("exit B"));
			AddState("C");
			AddTransition("A", "B", () => m_lSteps.Add("A->B"));
			AddTransition("B", "C");
			SetEntryState("A");
		}

		public void Go(string sState) => GoToState(sState);
		public bool In(string sState) => IsInState(sState);
	}

	[Fact]
	public void FsmEntersMovesAlongTransitionsInOrderAndRefusesOthers()
	{
		StepsFsm oFsm = Add<StepsFsm>("Fsm");
		oFsm.Build();
		// On the first step the entry state is entered and also updated.
		EngineHost.Step();
		Assert.Equal(new[] { "enter A", "update A" }, oFsm.m_lSteps);

		// There is no A->C transition, so the FSM stays in A and logs the missing transition.
		oFsm.Go("C");
		Assert.True(oFsm.In("A"));
		Assert.Contains(EngineHost.LogLines, l => l.Contains("Missing transition from state A to state C"));

		oFsm.m_lSteps.Clear();
		oFsm.Go("B");
		// A move runs the old state's exit, then the transition's handler, then the new state's
		// enter.
		Assert.Equal(new[] { "exit A", "A->B", "enter B" }, oFsm.m_lSteps);
		oFsm.Go("C");
		Assert.True(oFsm.In("C"));
		// An unknown state leaves the FSM in C and logs it.
		oFsm.Go("Z");
		Assert.True(oFsm.In("C"));
		Assert.Contains(EngineHost.LogLines, l => l.Contains("Missing state Z"));
	}

	class OneOfAKind : Singleton<OneOfAKind> { }
	class QuitOnce : Singleton<QuitOnce> { }

	[Fact]
	public void SingletonClaimsTheFirstRemovesDuplicatesAndCreatesOnDemand()
	{
		OneOfAKind oFirst = Add<OneOfAKind>("First");
		Assert.Same(oFirst, OneOfAKind.Instance);

		GameObject oSecond = Add<OneOfAKind>("Second").gameObject;
		// The duplicate still exists until the next step, and the first object keeps the claim.
		Assert.True(OneOfAKind.IsAvailable);
		EngineHost.Step();
		// This uses == rather than Assert.Null, because a destroyed engine object only compares
		// equal to null through that operator.
		Assert.True(oSecond == null);
		Assert.Same(oFirst, OneOfAKind.Instance);

		Object.Destroy(oFirst.gameObject);
		EngineHost.Step();
		// With no instance left, Instance creates a new object named after the type's full name.
		Assert.Equal(typeof(OneOfAKind).ToString(), OneOfAKind.Instance.name);
	}

	[Fact]
	public void SingletonCreatesNothingWhileQuitting()
	{
		Assert.NotNull(QuitOnce.Instance);
		EngineHost.Quit();
		Assert.False(QuitOnce.IsAvailable);
		// Once quitting, Instance creates nothing and returns null, and the one made before the
		// quit is still the only one.
		Assert.Null(QuitOnce.Instance);
		Assert.Single(Object.FindObjectsOfType<QuitOnce>());
	}

	[Fact]
	public void TimerFiresOnceAfterItsTimeAndCanBeRestartedPausedOrDiscarded()
	{
		TimerUtils oTimer = Add<TimerUtils>("Timer");
		int iFired = 0;
		oTimer.Start(1f, () => iFired++);
		EngineHost.RunFor(0.5f);
		// Restarting at 0.5 s replaces the first callback and counts from zero again: by 1.4 s
		// only 0.9 s of the new second has passed.
		oTimer.Start(1f, () => iFired += 10);
		EngineHost.RunFor(0.9f);
		Assert.Equal(0, iFired);
		oTimer.Pause();
		EngineHost.RunFor(1f);
		Assert.True(oTimer.IsRunning && oTimer.IsPaused);
		// The 1 s spent paused does not count, so 0.9 + 0.2 = 1.1 s passes the mark: only the
		// second callback fires (+10), and it fires once.
		oTimer.UnPause();
		EngineHost.RunFor(0.2f);
		Assert.Equal(10, iFired);
		Assert.False(oTimer.IsRunning);

		oTimer.Start(0.1f, () => iFired++);
		// Discarding drops the pending callback, so iFired stays 10.
		oTimer.Discard();
		EngineHost.RunFor(0.5f);
		Assert.Equal(10, iFired);
	}

	[Fact]
	public void TimerForGuiCountsRealTimeWhileTheGameIsStopped()
	{
		TimerUtils oTimer = Add<TimerUtils>("Timer");
		bool bScaled = false, bUnscaled = false;
		Time.timeScale = 0f;
		// With timeScale at 0, only the timer started with true as its third argument counts real
		// time.
		oTimer.Start(0.5f, () => bUnscaled = true, true);
		Add<TimerUtils>("Scaled").Start(0.5f, () => bScaled = true);
		EngineHost.RunFor(1f);
		Assert.True(bUnscaled);
		Assert.False(bScaled);
	}

	[Fact]
	public void LanguageReadsSheetsAndFallsBackToTheKey()
	{
		Assert.Equal("Loading", Language.Get("LOADING", GameManager.sk_sTUTADV_SHEET));
		// With true as the third argument, the key itself comes back.
		Assert.Equal("LOADING", Language.Get("LOADING", GameManager.sk_sTUTADV_SHEET, true));
		// An unknown key falls back to the key and logs it.
		Assert.Equal("NO_SUCH_KEY", Language.Get("NO_SUCH_KEY", GameManager.sk_sTUTADV_SHEET));
		Assert.Contains(EngineHost.LogLines, l => l.Contains("NO_SUCH_KEY"));
		EngineHost.SystemLanguage = SystemLanguage.Spanish;
		Assert.Equal("Loading", Language.Get("LOADING", GameManager.sk_sTUTADV_SHEET));
	}

	/// <summary>A frame animation that records the frames it shows.</summary>
	class Frames : BaseAnimation
	{
		public readonly List<int> m_lShown = new List<int>();
		public int m_iStarts;

		public void Build(int iFrames)
		{
			// The frame count is the base class's own field, set directly.
			m_iFramesCount = iFrames;
			OnAnimStart += () => m_iStarts++;
		}

		/// <summary>
		/// Records the frame instead of drawing it.
		/// </summary>
		public override void ToFrame(int iFrame) => m_lShown.Add(iFrame);
	}

	class Randomizer : AnimationRandomizer
	{
		public void Build(BaseAnimation oAnim)
		{
			m_aAnims = new[] { oAnim };
			m_bAutoPlay = true;
		}
	}

	[Fact]
	public void FrameAnimationPlaysEachLoopInBothDirectionsAndStartsOnce()
	{
		Frames oForward = Add<Frames>("Forward");
		Frames oReverse = Add<Frames>("Reverse");
		oForward.Build(4);
		oReverse.Build(4);
		oForward.PlayLoop(2);
		oReverse.PlayLoop(2, true);
		EngineHost.RunFor(1f);
		// The starting frame is never passed to ToFrame, so two loops of 4 frames make 7 calls:
		// 1,2,3,0,1,2,3 forwards and 2,1,0,3,2,1,0 in reverse.
		Assert.Equal(new[] { 1, 2, 3, 0, 1, 2, 3 }, oForward.m_lShown);
		Assert.Equal(new[] { 2, 1, 0, 3, 2, 1, 0 }, oReverse.m_lShown);

		Frames oSingle = Add<Frames>("Single");
		oSingle.Build(1);
		oSingle.Play(AnimationLoopType.PingPong);
		EngineHost.RunFor(0.5f);
		// A single frame in ping-pong keeps playing instead of ending.
		Assert.True(oSingle.IsPlaying);

		GameObject oRandom = new GameObject("Random");
		// The object is built while inactive, so the randomizer's fields are set before
		// activation, and its auto play starts the animation exactly once.
		oRandom.SetActive(false);
		Frames oAnim = oRandom.AddComponent<Frames>();
		oAnim.Build(4);
		oRandom.AddComponent<Randomizer>().Build(oAnim);
		oRandom.SetActive(true);
		EngineHost.Step();
		Assert.Equal(1, oAnim.m_iStarts);
	}

	[Fact]
	public void AReloadedBundleHoldsItsDependenciesUntilItsLastUnload()
	{
		// The manifest arrives over several steps, and bundles are only loaded once it is there.
		while (ABManager.Instance.Manifest == null)
			EngineHost.Step();
		for (int i = 0; i < 2; i++)
		{
			Coroutine oLoad = ABManager.Instance.LoadBundle("levels/gamelevel");
			// A null coroutine ends the wait at once.
			while (oLoad != null && ABManager.Instance.GetLoadedBundle("levels/gamelevel") == null)
				EngineHost.Step();
		}
		// The bundle was loaded twice, so the first unload keeps its .hd dependency loaded, and
		// the second unload releases both.
		ABManager.Instance.UnloadBundle("levels/gamelevel");
		Assert.NotNull(ABManager.Instance.GetLoadedBundle("levels/gamelevel.hd"));
		ABManager.Instance.UnloadBundle("levels/gamelevel");
		Assert.Null(ABManager.Instance.GetLoadedBundle("levels/gamelevel"));
		Assert.Null(ABManager.Instance.GetLoadedBundle("levels/gamelevel.hd"));
	}
}
