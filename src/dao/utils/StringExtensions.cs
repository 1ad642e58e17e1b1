/*
 * Lets any object call ToStr as an extension, which passes straight to StringUtils.ToStr.
 */
namespace dao.utils {
    public static class StringExtensions {

        public static string ToStr(this object obj) {
            return StringUtils.ToStr(obj);
        }
    }
}
