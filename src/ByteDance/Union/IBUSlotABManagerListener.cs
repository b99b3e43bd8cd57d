/*
 * Callback reporting slot completion with the slot type, error code and message.
 */
namespace ByteDance.Union
{
    public interface IBUSlotABManagerListener
    {
        void onComplete(string slotId, AdSlotType type, int errorCode, string errorMsg);
    }
}
