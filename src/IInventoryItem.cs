/*
 * Contract for an inventory entry: its name, scene object, and use notification.
 */
using UnityEngine;

public interface IInventoryItem
{

    string getItemName();

    GameObject getGameObject();

    void gotUsed();

}
