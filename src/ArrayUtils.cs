/// <summary>
/// Static helpers: a linear search comparing each element by Equals, and a split of a string at
/// commas.
/// </summary>
public class ArrayUtils
{
    public static bool Contains<T>(T[] objs, T objToVerify)
    {
        foreach (T obj in objs)
        {
            // Equals is called on objToVerify, so it must not be null when T is a reference type.
            if (objToVerify.Equals(obj))
            {
                return true;
            }
        }
        return false;
    }

    public static string[] SeparateStringByComma(string str)
    {
        return str.Split(',');
    }
}
