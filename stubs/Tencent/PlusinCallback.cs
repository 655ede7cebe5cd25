// Part of the LinKing "Plusin" plugin stand-in: the type of PlusinUnitySend.OnLogin / OnRelation. The real plugin
// types these events with its own LoginRet / RelationRet; here those are the game's own types (in src/), which this
// assembly cannot name. So the handlers are kept as delegates of any one-argument method (`OnLogin += handler`,
// `OnLogin -= handler`), and an answer arrives as JSON, as the native SDK hands it to Unity, turned with Newtonsoft.Json
// into the type that each handler takes.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;

namespace LinKing
{
    public class PlusinCallback
    {
        private readonly Delegate m_handlers;

        private PlusinCallback(Delegate handlers)
        {
            m_handlers = handlers;
        }

        public static PlusinCallback operator +(PlusinCallback callback, Delegate handler)
        {
            return new PlusinCallback(Delegate.Combine(callback == null ? null : callback.m_handlers, handler));
        }

        public static PlusinCallback operator -(PlusinCallback callback, Delegate handler)
        {
            return new PlusinCallback(Delegate.Remove(callback == null ? null : callback.m_handlers, handler));
        }

        internal void Invoke(string json)
        {
            if (m_handlers == null)
            {
                return;
            }
            foreach (Delegate handler in m_handlers.GetInvocationList())
            {
                Type argType = handler.Method.GetParameters()[0].ParameterType;
                object arg = JsonConvert.DeserializeObject(json, argType);
                try
                {
                    handler.DynamicInvoke(arg);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }
}
