/*
 * Serializable boat room targets that IBoatRoomView.SetPriority chooses between.
 */
using System;

[Serializable]
public enum ObjectType
{
    ROOM, TV, FRIDGE
}
