/*
 * Base class that gives HTTP request objects a text form for logging. Helpers replace null or
 * empty strings with a placeholder and shorten passwords to their first character. The default
 * ToString lists every public field and property by reflection.
 */
using System;

namespace MyCarWebApi.Presentation.Http.Shared
{
    public abstract class AbstractRequest
    {
        /// <summary>
        /// Placeholder that both helpers return for null or empty input.
        /// </summary>
        private static readonly String NullOrEmpty = "nullOrEmpty";

        /// <summary>
        /// Prevents generating null or empty parameters
        /// </summary>
        /// <param name="str">string to be tested</param>
        /// <returns>
        /// given string if not empty or null; otherwise NullOrEmpty string
        /// </returns>
        public static String ToNotNullString(String str)
        {
            if (String.IsNullOrEmpty(str))
                return NullOrEmpty;
            return str;
        }

        /// <summary>
        /// Prevents generating nullOrEmpty or <c>x<i>firstChar</i>x</c> for given password
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public static String ToPasswordString(String password)
        {
            // For "secret" this returns "xsx".
            if (!String.IsNullOrEmpty(password))
                return String.Format("x{0}x", password.Substring(0, 1));

            return NullOrEmpty;
        }

        /// <summary>
        /// Lists public fields first, then public properties, as name=value pairs in braces. For
        /// example, a request whose only member is SessionId "abc" gives {SessionId="abc"}.
        /// </summary>
        public override string ToString()
        {
            System.Type type = this.GetType();
            var fields =  type.GetFields();
            var props = type.GetProperties();

            System.Text.StringBuilder sb = new System.Text.StringBuilder(100);

            sb.Append("{");
            foreach (var fieldInfo in fields)
            {
                var val = fieldInfo.GetValue(this);
                SetValueInfo(fieldInfo.Name, val, sb);
            }
            foreach (var propInfo in props)
            {
                // BindingFlags.Default with null index arguments reads an ordinary, non-indexed
                // property.
                var val = propInfo.GetValue(this, System.Reflection.BindingFlags.Default, null, null, null);
                SetValueInfo(propInfo.Name, val, sb);
            }
            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Adds a comma before every entry except the first, since the builder holds only "{" until
        /// then. The string case is checked before IEnumerable because string is itself enumerable
        /// and would otherwise print as a bracketed list of characters.
        /// </summary>
        private void SetValueInfo(string name, object value, System.Text.StringBuilder resultContainer)
        {
            if (resultContainer.Length > 1) resultContainer.Append(",");
            resultContainer.Append(name);
            resultContainer.Append("=");
            var enumerable = value as System.Collections.IEnumerable;

            if (value == null) resultContainer.Append("null");
            else if (value is string)
            {
                resultContainer.Append("\"");
                resultContainer.Append(value.ToString());
                resultContainer.Append("\"");
            }
            else if (enumerable != null)
            {
                resultContainer.Append("[");
                int count = 0;
                foreach (var element in enumerable)
                {
                    if ((count++) > 0) resultContainer.Append(",");
                    resultContainer.Append(element.ToString());
                }
                resultContainer.Append("]");
            }
            else resultContainer.Append(value.ToString());
        }
    }

    /// <summary>
    /// Overrides ToString with fixed text, so no reflection runs for this type.
    /// </summary>
    public class DefaultRequest : AbstractRequest
    {
        public override string ToString()
        {
            return "DefaultRequest[]";
        }
    }
}
