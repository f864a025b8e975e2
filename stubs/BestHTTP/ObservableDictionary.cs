// Replacement for BestHTTP's ObservableDictionary: nothing here observes it, so a plain Dictionary.
using System.Collections.Generic;

namespace PlatformSupport.Collections.ObjectModel
{
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
