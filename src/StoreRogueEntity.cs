/*
 * Declares a visitor entity type that has only an empty constructor.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StoreRogueEntity
{

    public StoreRogueEntity()
    {

    }
}
