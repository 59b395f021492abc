/// <summary>
/// Fixed codes 0 to 3 for in-app results: success, failure, invalid product, cancelled.
/// </summary>
public enum GADInAppResolution {
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
}
