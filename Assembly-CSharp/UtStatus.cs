/// <summary>
/// return status for errors and operation success
/// </summary>
public enum UtStatus
{
	/// <summary>
	/// Success is zero and every error is negative, so callers can test for a result below zero.
	/// </summary>
	NO_ERROR = 0,
	ERROR_UNKNOWN = -1,
	ERROR_NOT_IMPLEMENTED = -2,
	ERROR_PARAMS = -3,
	ERROR_MEMORY = -4,
	ERROR_NOT_FOUND = -5,
	ERROR_OUT_OF_RANGE = -6,
	ERROR_INVALID_OPERATION = -7
}
