/*
 * Plays briefly (one tap, two backs) and checks that the analytics object recorded the session,
 * the screens and the back-button events.
 */
using UnityEngine;
using Xunit;

public class AnalyticsTests {
	[Fact]
	public void ScreensAndEventsOfThePlayReachTheAnalytics() {
		Player p = Play.Start();
		p.Tap();
		p.Back();
		p.Back();
		GoogleAnalyticsV3 ga = Object.FindObjectOfType<GoogleAnalyticsV3>();
		foreach (string hit in new[] { "session:start", "screen:Title", "screen:Challenges", "event:BackButtonCanvas/Show/Show/0", "event:BackButtonCanvas/Hide/Hide/0" }) {
			Assert.Contains(hit, ga.hits);
		}
	}
}
