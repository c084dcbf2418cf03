/*
 * Holds inspector-set references to the left, right and inactive player containers and to each
 * side's player objects.
 */
using UnityEngine;

public class PlayerRefs : MonoBehaviour
{
    public RectTransform leftPlayerContainer;
    public RectTransform rightPlayerContainer;
    public RectTransform inActivePlayersContainer;

    public GameObject[] leftPlayers;
    public GameObject[] rightPlayers;
}
