/*
 * Plain data holder linking an attachment id and URL to a communication id and an account id; it
 * has no behaviour.
 */
namespace PELVELIN.BLL.Communication
{
	public class CommunicationAttachment
	{
		#region Properties
		public int AttachmentId {
			get;
			set;
		}

		public int CommunicationId {
			get;
		
      set;
		}

		public string AttachmentUrl {
			get;
		
      set;
		}

		public int AccountId {
			get;
		
      set;
		}
		#endregion
	}
}
