/*
 * Keeps a list of observers and pushes each value passed to Notify to every one of them, in the
 * order they subscribed. Subscribing the same observer again adds nothing. The returned token
 * removes that observer when disposed, and disposing it more than once is harmless. Derived
 * classes publish by calling Notify.
 */
using System;
using System.Collections.Generic;

namespace Ixmebex.CommsLib6G
{
    //https://docs.microsoft.com/en-us/dotnet/standard/events/
    public class Observable<T> : IObservable<T>
    {
        List<IObserver<T>> observers;

        public Observable()
        {
            observers = new List<IObserver<T>>();
        }

        protected void Notify(T obj)
        {
            foreach (var observer in observers)
            {
                observer.OnNext(obj);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (!observers.Contains(observer))
                observers.Add(observer);
            return new Unsubscriber(observers, observer);
        }

        private class Unsubscriber : IDisposable
        {
            private List<IObserver<T>> observers;
            private IObserver<T> observer;

            public Unsubscriber(List<IObserver<T>> observers, IObserver<T> observer)
            {
                this.observers = observers;
                this.observer = observer;
            }

            public void Dispose()
            {
                if (observer != null && observers.Contains(observer))
                    observers.Remove(observer);
            }
        }
    }
}
