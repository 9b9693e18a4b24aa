using JsonUtilsNameSpace;
using Shared.Args;

namespace Common
{
	/// <summary>
	/// The result of a service the server ran for a command of a batch. ResultData is the JSON of
	/// the result args, written with their type names.
	/// </summary>
	public class ServiceExecuteResultData
	{
		public int Id;
		public int CommandId;
		public string ServiceId;
		public string ResultData;

		public BaseCommandArgs GetResult()
		{
			return JsonUtils.GetObjectFromJson<BaseCommandArgs>(ResultData);
		}
	}
}
