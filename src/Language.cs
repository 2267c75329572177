/*
 * Serializable wrapper around a string-to-string dictionary that starts empty.
 */
using System.Collections.Generic;

[System.Serializable]
public class Language {

	public Dictionary<string, string> dictionary = new Dictionary<string, string> ();
}
