/*
 * Empty class with no members; it holds no data or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PassTutorialInfo {

}
