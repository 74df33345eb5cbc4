/*
 * Holds an account's full review system setup: practice and contact, feedback rules and rating
 * settings, custom URL and meta text, review site selection and order, mail templates and their
 * active flags, timing preferences, image names and an optional text message.
 */
namespace PELVELIN.DAL
{
    public class ReviewSetupContainer
    {
        public int AccountID { get; set; }
        public string PracticeName { get; set; }
        public int ContactID { get; set; }
        public string ContactName { get; set; }
        public bool PrefFeedBack { get; set; }
        public int AccountResources { get; set; }
        public bool ReviewSystemStatus { get; set; }
        /// <summary>
        /// SendRule, RuleRating, FeedBackProcess, RatingType, SiteType and TemplateType are plain
        /// ints; this class gives them no meaning and checks no range.
        /// </summary>
        public int SendRule { get; set; }
        public int RuleRating { get; set; }
        public int FeedBackProcess { get; set; }
        public bool IsPublic { get; set; }
        public string CustomUrl { get; set; }
        public string CustomUrlLink { get; set; }
        public string DisplayMail { get; set; }
        public string FeedbackMailFrom { get; set; }
        public int RatingType { get; set; }
        public string FeedbackTitle { get; set; }
        public string DescriptionMeta { get; set; }
        public string KeywordsMeta { get; set; }
        public string OverwriteName { get; set; }
        /// <summary>
        /// ReviewSites and reviewSiteOrder are single strings; this class does no parsing of them.
        /// </summary>
        public string ReviewSites { get; set; }
        public int SiteType { get; set; }
        public string reviewSiteOrder { get; set; }
        public string MailTemplate1 { get; set; }
        public string MailTemplate2 { get; set; }
        public string ExternalOnlyEmail { get; set; }
        public string InternalEmail { get; set; }
        public int TemplateType { get; set; }
        /// <summary>
        /// OverWriteHappy and OverWriteUnHappy are independent flags, as are IsActiveExternalEmail
        /// and IsActiveInternalEmail, each next to its email text.
        /// </summary>
        public bool OverWriteHappy { get; set; }
        public bool OverWriteUnHappy { get; set; }
        public bool IsActiveExternalEmail { get; set; }
        public bool IsActiveInternalEmail { get; set; }
        public string FeedbackSignature { get; set; }
        public string ContactusURL { get; set; }
        public string FeedbackURL { get; set; }
        public int DaysPref { get; set; }
        /// <summary>
        /// The procedure, appointment type, days and months settings each arrive as one string
        /// here, unparsed; this class does not split them into items.
        /// </summary>
        public string procString { get; set; }
        public string apptTypeString { get; set; }
        public string apptDaysString { get; set; }
        public string apptMonthsString { get; set; }
        public int CreateUpdateBy { get; set; }
        public string ReviewImageName { get; set; }
        public string FeedbackLogoName { get; set; }
        public string CityName { get; set; }
        /// <summary>
        /// TextDaysPref is separate from DaysPref, so each can hold its own value.
        /// </summary>
        public int TextDaysPref { get; set; }
        public bool ActiveOverwriteName { get; set; }
        public string TextMessage { get; set; }
        public bool TextMessageActive { get; set; }
    }
}
