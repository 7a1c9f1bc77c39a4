/*
 * Runs a one-argument method asynchronously through the delegate's BeginInvoke, passing the stored
 * input and the completion callback. Execute reports only whether the call was started.
 */
using System;

namespace Ixmebex.Helpers
{
    [Serializable()]
    public class AsyncMethodInvoker<T, R>
    {
        private GenericDelegate<T, R> m_MethodToInvoke;

        private AsyncCallback m_MethodToCallBack;

        T m_InputParameter = default(T);
        
        public AsyncMethodInvoker(T InputParameter, GenericDelegate<T, R> MethodToInvoke, AsyncCallback MethodToCallback)
        {
            m_InputParameter = InputParameter;
            m_MethodToInvoke = MethodToInvoke;
            m_MethodToCallBack = MethodToCallback;
        }

        public bool Execute()
        {
            bool bStarted = false;
            if (m_MethodToInvoke != null && m_MethodToCallBack != null)
            {
                // Passing this as the state object lets the callback read the invoker back from
                // IAsyncResult.AsyncState.
                IAsyncResult ar = m_MethodToInvoke.BeginInvoke(m_InputParameter, m_MethodToCallBack, this);
                if (ar != null)
                {
                    bStarted = true;
                }
            }
            return bStarted;
        }
    
    }

}
