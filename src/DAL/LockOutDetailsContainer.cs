/*
 * Defines the records for failed-login lockouts: an insert request, a status change with who made
 * it, a full stored record with a readable status, a plain is-locked answer, and a failed-login
 * count per IP address and email.
 */
namespace PELVELIN.DAL
{
    public class LoginLockoutInsertContainer
	{
        public string IpAddress { get; set; }

        public string EmailAddress { get; set; }

		public int UserId { get; set; }

        public int AccountId { get; set; }
    }

	public class LoginLockoutStatusUpdateContainer
	{
		public long Id { get; set; }

        public string IpAddress { get; set; }

        public string EmailAddress { get; set; }

        public int UserId { get; set; }

		public int NewStatus { get; set; }

		public int StatusUpdatedByUserId { get; set; }

		/// <summary>
		/// Flags whether the status change was made by an admin, alongside the id of the user who
		/// made it.
		/// </summary>
		public bool StatusUpdatedByAdmin { get; set; }
    }
	
	public class LoginLockoutDetailsContainer
	{
		public long Id { get; set; }

        public string IpAddress { get; set; }

        public string EmailAddress { get; set; }

        public int UserId { get; set; }

        public string UserName { get; set; }

        public int AccountId { get; set; }

        public string AccountName { get; set; }

        public int StatusId { get; set; }

		/// <summary>
		/// Derived only from StatusId: 0 reads Locked, 1 Unlocked, 2 Expired, and any other value
		/// Locked. The private setter is empty, so assigning Status changes nothing and the text
		/// stays tied to StatusId.
		/// </summary>
		public string Status
		{
			get
			{
				switch (this.StatusId)
				{
					case 0:
						return "Locked";
					case 1:
						return "Unlocked";
					case 2:
						return "Expired";
					default:
						return "Locked";
				}
            }
			private set { }
        }

        public int StatusUpdatedByUserId { get; set; }

        public string StatusUpdatedBy { get; set; }

        public int UpdatedByUserId { get; set; }

        public string UpdatedBy { get; set; }

        public int TotalCount { get; set; }

        public System.DateTime CreateDate { get; set; }

		public System.DateTime StatusUpdated { get; set; }
	}

	public class LoginLockoutCheckResultContainer
	{
		public bool IsLocked { get; set; }
	}

    public class LoginAttemptsContainer
    {
        public long Id { get; set; }
        public string IpAddress { get; set; }

        public string EmailAddress { get; set; }

        public int FailedLogins { get; set; }

        public System.DateTime TimeStamp { get; set; }
    }

}
