/*
 * Rotates ASCII letters 13 places within their own case and leaves every other character
 * unchanged, including digits and accented letters.
 */
namespace Dorrero.InsightII.ConfigurationManager
{
    public static class Rot13
    {
        /// <summary>
        /// A null value throws at ToCharArray; an empty one gives back an empty string.
        /// </summary>
        public static string Transform(string value)
        {
            char[] array = value.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                int number = (int)array[i];

                if (number >= 'a' && number <= 'z')
                {
                    // Letters past the middle of the alphabet move back 13 and the rest move
                    // forward, which keeps results inside a..z: 'a' becomes 'n' and 'z' becomes
                    // 'm'.
                    if (number > 'm')
                    {
                        number -= 13;
                    }
                    else
                    {
                        number += 13;
                    }
                }
                else if (number >= 'A' && number <= 'Z')
                {
                    if (number > 'M')
                    {
                        number -= 13;
                    }
                    else
                    {
                        number += 13;
                    }
                }
                array[i] = (char)number;
            }
            return new string(array);
        }

        /// <summary>
        /// Runs the same steps as Transform, and two 13-place shifts cover the whole 26-letter
        /// alphabet, so each method undoes the other: Transform("Hello") is "Uryyb" and
        /// ReTransform("Uryyb") is "Hello".
        /// </summary>
        public static string ReTransform(string value)
        {
            char[] array = value.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                int number = (int)array[i];

                if (number >= 'a' && number <= 'z')
                {
                    if (number > 'm')
                    {
                        number -= 13;
                    }
                    else
                    {
                        number += 13;
                    }
                }
                else if (number >= 'A' && number <= 'Z')
                {
                    if (number > 'M')
                    {
                        number -= 13;
                    }
                    else
                    {
                        number += 13;
                    }
                }
                array[i] = (char)number;
            }
            return new string(array);
        }
    }
}
