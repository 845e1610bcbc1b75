/*
 * Relays a UI event from the object it sits on to a listener object. OnClick and OnPress check the
 * configured trigger. Send then passes this object, the command and commandData to the target's
 * IMUIMessageListener. Several instances with different triggers can share one object, which is
 * how hold-to-act buttons are built.
 */
using UnityEngine;

public class MUIMessage : MonoBehaviour
{
	/// <summary>
	/// Enum values follow declaration order, so inserting a name shifts the number of every name
	/// after it.
	/// </summary>
	public enum UICommand
	{
		UI_COMMAND_COVER_ABOUT,
		UI_COMMAND_COVER_ABOUT_RETURN,
		UI_COMMAND_COVER_EXIT,
		UI_COMMAND_COVER_HELP,
		UI_COMMAND_COVER_HELP_NEXT,
		UI_COMMAND_COVER_HELP_RETURN,
		UI_COMMAND_COVER_LOAD,
		UI_COMMAND_COVER_START,
		UI_COMMAND_HUNTING_AIM,
		UI_COMMAND_HUNTING_BAG_BACK,
		UI_COMMAND_HUNTING_BAG_OK,
		UI_COMMAND_HUNTING_BAG_USEITEM,
		UI_COMMAND_HUNTING_FIRE,
		UI_COMMAND_HUNTING_MENU,
		UI_COMMAND_HUNTING_MENU_BACK,
		UI_COMMAND_HUNTING_MENU_EXIT,
		UI_COMMAND_HUNTING_MENU_HELP,
		UI_COMMAND_HUNTING_RESULT_OK,
		UI_COMMAND_HUNTING_STABLE_CANCEL,
		UI_COMMAND_HUNTING_STABLE_OK,
		UI_COMMAND_MAP_COMPOUND,
		UI_COMMAND_MAP_DETAIL,
		UI_COMMAND_MAP_DETAIL_BACK,
		UI_COMMAND_MAP_DETAIL_OK,
		UI_COMMAND_MAP_EXIT,
		UI_COMMAND_MAP_SHOP,
		UI_COMMAND_MAP_SHOP_BACK,
		UI_COMMAND_MAP_SHOP_BUY_ITEM,
		UI_COMMAND_MAP_SHOP_BUY_SERVICE,
		UI_COMMAND_MAP_SHOP_BUY_WEAPON,
		UI_COMMAND_MAP_SHOP_EQUIP,
		UI_COMMAND_MAP_SHOP_ITEM,
		UI_COMMAND_MAP_SHOP_SERVICE,
		UI_COMMAND_MAP_SHOP_WEAPON,
		UI_COMMAND_TRAINING_EXIT,
		UI_COMMAND_TRAINING_NEXT
	}

	public UICommand command;
	public GameObject target;
	public string commandData = "";
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;

	public void OnClick()
	{
		if(trigger == AnimationOrTween.Trigger.OnClick)
		{
			Send();
		}
	}

	public void OnPress(bool aIsPressed)
	{
		// OnPress fires on both press and release. OnPressTrue fires only on press, and
		// OnPressFalse only on release.
		if(trigger == AnimationOrTween.Trigger.OnPress || trigger == (aIsPressed ? AnimationOrTween.Trigger.OnPressTrue : AnimationOrTween.Trigger.OnPressFalse))
		{
			Send();
		}
	}

	private void Send()
	{
		// With no target, or a target without an IMUIMessageListener, the event is dropped
		// silently. Template rows rely on this until a target is set.
		if(target != null)
		{
			IMUIMessageListener tListener = target.GetComponent(typeof(IMUIMessageListener)) as IMUIMessageListener;
			if(tListener != null)
			{
				tListener.Message(gameObject, command, commandData);
			}
		}
	}
}
