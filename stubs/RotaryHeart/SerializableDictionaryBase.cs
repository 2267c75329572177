// Stand-in for RotaryHeart's Serializable Dictionary Lite: a plain dictionary (the inspector serialisation is the editor's part).
using System.Collections.Generic;

namespace RotaryHeart.Lib.SerializableDictionary
{
    public class SerializableDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
