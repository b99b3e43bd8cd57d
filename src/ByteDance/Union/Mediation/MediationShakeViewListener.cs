/*
 * Mediation listener with a single OnDismissed callback to implement.
 */
namespace ByteDance.Union.Mediation
{
    public interface MediationShakeViewListener
    {
        void OnDismissed();
    }
}
