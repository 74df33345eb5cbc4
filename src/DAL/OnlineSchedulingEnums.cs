/*
 * Status codes for online scheduling accounts and appointment types, where the default zero means
 * Off or Pending.
 */
namespace PELVELIN.DAL
{
	public enum OnlineSchedulingAccountStatus {
		Off = 0,
		Live = 1
	}
	


	public enum OnlineSchedulingAppointmentTypesStatus {
		Pending = 0,
		Live = 1,
		Deleted = 2
	}
	
}
