/*
 * Empty subclass that adds nothing to TwitterBase; all behavior is inherited.
 */
using UnityEngine;

public class TwitteriOS : TwitterBase {}
