/*
 * Declares an empty singleton component with no members of its own.
 */
using UnityEngine;
using LantaRa;

public class GameCenter : Singleton<GameCenter>
{
}
