/*
 * Gives lazy, process-wide access to one default SimpleEventBus, which pages use to register
 * themselves and post named events.
 */
namespace TaobaoLiveTools
{
    class EventBusSingleton
    {
        private static object StLock = new object();
        public EventBus.SimpleEventBus eventBus;
        /// <summary>
        /// 单例
        /// </summary>
        private static EventBusSingleton instance = null;
        public static EventBusSingleton Instance
        {
            get
            {
                // The lock makes sure that concurrent first calls create only one instance.
                lock (StLock)
                {
                    if (instance == null)
                    {
                        instance = new EventBusSingleton();
                    }
                }
                return instance;
            }
        }
        private EventBusSingleton()
        {
            eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();
            eventBus.Register(this);
        }
    }
}
