// Stands in for Google Analytics v3's AppViewHitBuilder: a screen view hit.
public class AppViewHitBuilder {
	internal string screenName;

	public AppViewHitBuilder SetScreenName(string screenName) {
		this.screenName = screenName;
		return this;
	}
}
