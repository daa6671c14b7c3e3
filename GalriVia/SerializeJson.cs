using Newtonsoft.Json;

namespace GalriVia
{
    public static class SerializeJson<T>
    {
        /// <summary>
        /// 按对象自身的类型序列化为 JSON
        /// </summary>
        public static string ConvertJson(T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// 反序列化；空文本或格式错误时返回 default(T)
        /// </summary>
        public static T Instance(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return default(T);
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(text);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }
    }
}
