using System;
using System.Collections.Generic;

/// <summary>
/// 字符串工具（起名等输入检查）
/// </summary>
public class StringUtility
{
    /// <summary>
    /// Display length: a character outside ASCII (Chinese, full-width) counts 2, others 1, so
    /// "店员A" is 5.
    /// </summary>
    public static int GetStringLentgh(string str)
    {
        if (string.IsNullOrEmpty(str)) return 0;
        int length = 0;
        foreach (char c in str)
        {
            length += c > 127 ? 2 : 1;
        }
        return length;
    }

    /// <summary>
    /// Letters (Chinese included) and digits may be typed; spaces, punctuation, symbols and
    /// emoji halves may not.
    /// </summary>
    public static bool IsValidChar(char c)
    {
        if (char.IsSurrogate(c)) return false;
        return char.IsLetterOrDigit(c);
    }
}
