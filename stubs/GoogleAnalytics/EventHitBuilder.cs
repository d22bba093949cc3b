// Stands in for Google Analytics v3's EventHitBuilder: an event hit.
public class EventHitBuilder {
	internal string category;
	internal string action;
	internal string label;
	internal long value;

	public EventHitBuilder SetEventCategory(string category) {
		this.category = category;
		return this;
	}

	public EventHitBuilder SetEventAction(string action) {
		this.action = action;
		return this;
	}

	public EventHitBuilder SetEventLabel(string label) {
		this.label = label;
		return this;
	}

	public EventHitBuilder SetEventValue(long value) {
		this.value = value;
		return this;
	}
}
