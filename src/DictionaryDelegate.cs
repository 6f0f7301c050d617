using System.Collections.Generic;

/// <summary>
/// Hands over the store's formatted prices by SKU.
/// </summary>
public delegate void DictionaryDelegate(Dictionary<string, string> prices);
