/*
 * Carries one account's text-messaging settings: a status flag, two message texts, and a link flag
 * with the pop-up text that goes with it.
 */
namespace PELVELIN.DAL
{
    public  class A2PMessageContainer
    {
        public int AccountId { get; set; }

        public bool TextStatus { get; set; }

        public string A2PMessage1 { get; set; }
        public string A2PMessage2 { get; set; }

        public bool isLink { get; set; }

        public string LinkPopMsg { get; set; }
    }
}
