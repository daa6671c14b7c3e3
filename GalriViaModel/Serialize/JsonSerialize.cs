/*
 * A base class whose Serialize hands this object to SerializeJson, and whose Deserialize always
 * throws NotSupportedException.
 */
using System;

namespace GalriVia.Model.Serialize
{
    public class JsonSerialize : IJsonSerialize, ISerialize
    {
        public string Serialize()
        {
          return  GalriVia.SerializeJson<JsonSerialize>.ConvertJson(this);
        }

        public void Deserialize(string text)
        {
            throw new NotSupportedException();
        }
    }
}
