/*
 * Stores online scheduling form templates and form designs. Each has a create-update method
 * returning an int, a read by long id, a list by account and a status update that takes an int.
 * FormTemplateStatus and OnlineFormDesignStatus agree only on Live being 0.
 */
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.OnlineScheduling
{
    public enum FormTemplateStatus
    {
        Live = 0,
        Pending = 1,
        Disabled = 2,
        Deleted = 3
    }

    /// <summary>
    /// Hidden is 1 here, while 1 is Pending in FormTemplateStatus.
    /// </summary>
    public enum OnlineFormDesignStatus
    {
        Live = 0,
        Hidden = 1
    }

    public interface IOnlineSchedulingDal
    {
        int OnlineFormTemplateCreateUpdate(OnlineFormTemplateContainer container);
        OnlineFormTemplateContainer OnlineFormTemplateById(long id);
        List<OnlineFormTemplateContainer> OnlineFormTemplatesByAccountId(int accountId);
        bool OnlineFormTemplateUpdateStatus(long id, int newStatus);

        int OnlineFormDesignCreateUpdate(OnlineFormDesignContainer container);
        OnlineFormDesignContainer OnlineDesignById(long id);
        List<OnlineFormDesignContainer> OnlineDesignByAccountId(int accountId);
        bool OnlineFormDesignUpdateStatus(long id, int newStatus);
    }
}
