/*
 * Contract for receiving UI commands from a game object, with a string payload.
 */
using UnityEngine;

public interface IMUIMessageListener
{
	void Message (GameObject aObj, MUIMessage.UICommand aCommand, string aData);
}
