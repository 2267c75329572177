/*
 * A receiver of Photon events that registers and unregisters its own listeners.
 */
using ExitGames.Client.Photon;

public interface IEventBusListener
{
    void RegisterListeners();

    void UnregisterListeners();

    void OnPhotonEvent(EventData eventData);
}
