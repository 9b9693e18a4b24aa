/*
 * Extends a Facebook result with a CallbackId string for internal use.
 */
namespace Facebook.Unity
{
	internal interface IInternalResult : IResult
	{
		string CallbackId { get; }
	}
}
