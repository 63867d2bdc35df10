/*
 * Cuts text around marker strings and returns an empty string when a marker is missing or nothing
 * lies past it.
 */
using UnityEngine;

public static class SubstringExtensions
{
  public static string Between(this string value, string a, string b)
  {
    // Between takes the first a and the last b, so "x[a]y[b]z".Between("[", "]") returns "a]y[b".
    int posA = value.IndexOf(a);
    int posB = value.LastIndexOf(b);
    if (posA == -1)
    {
      return "";
    }
    if (posB == -1)
    {
      return "";
    }
    int adjustedPosA = posA + a.Length;
    if (adjustedPosA >= posB)
    {
      return "";
    }
    return value.Substring(adjustedPosA, posB - adjustedPosA);
  }

  public static string Before(this string value, string a)
  {
    int posA = value.IndexOf(a);
    if (posA == -1)
    {
      return "";
    }
    return value.Substring(0, posA);
  }

  public static string After(this string value, string a)
  {
    // After takes the text following the last occurrence of a.
    int posA = value.LastIndexOf(a);
    if (posA == -1)
    {
      return "";
    }
    int adjustedPosA = posA + a.Length;
    if (adjustedPosA >= value.Length)
    {
      return "";
    }
    return value.Substring(adjustedPosA);
  } 
}
