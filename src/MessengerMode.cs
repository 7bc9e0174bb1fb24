/// <summary>
/// Two modes that choose whether a message requires a listener or not.
/// </summary>
public enum MessengerMode {
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}
