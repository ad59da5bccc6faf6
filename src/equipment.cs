/*
 * Plain data for one equipment item: name, colours, bonus buff and weight.
 */
using UnityEngine;

public class equipment : MonoBehaviour {

public string name;
public Color primaryColor;
public Color secondaryColor;
public buff bonus;
public int weight;

}
