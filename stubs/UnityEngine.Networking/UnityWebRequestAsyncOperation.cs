// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation: SendWebRequest's operation, done when its request's response has arrived.
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly UnityWebRequest request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			this.request = request;
		}

		public override bool isDone
		{
			get { return request.isDone; }
		}
	}
}
