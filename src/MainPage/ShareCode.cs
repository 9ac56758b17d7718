/*
 * Lists the substrings and version strings ListForHidDevice uses to filter device paths and
 * versions.
 */
namespace MainPage
{
    class ShareCode
    {
        internal static string[] VIDAry =  {
        "12cf",
        "28da"
       };
        internal static string[] PIDAry =  {
        "0306",
        "0001",
        "3101"
       };
        internal static string[] SNAry =  {
        "3500",
        "3501"
       };
    }
}
