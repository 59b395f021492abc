/// <summary>
/// Defines request states, pending or deleted, and four request action kinds.
/// </summary>
public enum FBAppRequestState {
	Pending,
	Deleted
}

public enum FBAppRequestActionType {
	Send,
	AskFor,
	Turn,
	Undefined
}
