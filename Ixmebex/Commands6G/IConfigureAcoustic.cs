/*
 * Lets callers toggle a simple view, set telemetry scheme names and watch value changes.
 */
using System;

namespace Ixmebex.Commands6G
{
    public interface IConfigureAcoustic
    {
        void setSimpleView(bool bSimple);
        void setTelemetrySchemeOptions(String[] sa);
        void subscribeToValuesChanged(Action act);
        void unsubscribeToValuesChanged(Action act);
    }
}
