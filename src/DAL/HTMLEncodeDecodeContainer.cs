/*
 * Holds a SlNo number with two strings, HTMLEncode and HTMLDecode, and has no logic.
 */
namespace PELVELIN.DAL
{
    public class HTMLEncodeDecodeContainer
    {
        public int SlNo { get; set; }
        public string HTMLEncode { get; set; }
        public string HTMLDecode { get; set; }
    }
}
