// Stand-in for the Energy Bar Toolkit asset: the bar keeps the values and colour the game sets.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public int valueMin, valueMax = 100, valueCurrent;
    public void SetValueMin(int value) { valueMin = value; }
    public void SetValueMax(int value) { valueMax = value; }
    public void SetValueCurrent(int value) { valueCurrent = Mathf.Clamp(value, valueMin, valueMax); }
}

namespace EnergyBarToolkit
{
    public class FilledRendererUGUI : MonoBehaviour
    {
        public Color spriteBarColor = Color.white;
    }
}
