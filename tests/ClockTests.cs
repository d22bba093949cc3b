/*
 * Checks the countdown clock's text, its pause and resume, and its one callback at zero. The test
 * reads the remaining time through the static Clock.timeLeft, not through the instance, and
 * restarts the clock from inside its own callback.
 */
using UnityEngine;
using Xunit;

public class ClockTests {
	[Fact]
	public void CountdownShowsMinutesPausesAndCallsBackOnceAtZero() {
		Clock clock = null;
		Engine.Load("Clock", () => {
			clock = new GameObject("Clock").AddComponent<Clock>();
			clock.textMesh = new GameObject("Countdown").AddComponent<TextMesh>();
		});
		int calls = 0;
		clock.StartClock(61f, () => calls++);
		// 61 seconds reads 1:01. After 1.5 s, 59.5 s left reads 0:59, so the shown seconds drop
		// the fraction rather than round it up.
		Assert.Equal("1:01", clock.textMesh.text);
		Engine.Run(1.5f);
		Assert.Equal("0:59", clock.textMesh.text);
		clock.PauseClock();
		Engine.Run(10f);
		// Ten seconds pass while paused and the remaining time must still be 59.5.
		Assert.Equal(59.5f, Clock.timeLeft, 2);
		clock.ResumeClock();
		Engine.Run(60f);
		// The 60 s run is longer than the 59.5 s left, yet the callback fires only once and the
		// time stops at zero instead of going negative.
		Assert.Equal(1, calls);
		Assert.Equal(0f, Clock.timeLeft);
		Assert.Equal("0:00", clock.textMesh.text);
		// The callback starts a new 2 s clock, so calling StartClock from inside the callback must
		// work. After 1 s plus 2 s, both countdowns have ended by 3.5 s.
		clock.StartClock(1f, () => clock.StartClock(2f, () => calls++));
		Engine.Run(3.5f);
		Assert.Equal(2, calls);
	}
}
