using UnityEngine;

public class statTools
{
	/// <summary>
	/// Shuffles the five bias values using Unity's shared random generator. The result always holds
	/// the same five values in some order.
	/// </summary>
	public static float[] RandomStatBias(int seed)
	{
		float[] bias = new float[5] { 0.2f, 0.4f, 0.5f, 0.6f, 0.8f };
		for (int i = 0; i < 5; i++)
		{
			float held = bias[i];
			int swapIndex = Mathf.FloorToInt(Random.value * 5f);
			bias[i] = bias[swapIndex];
			bias[swapIndex] = held;
		}
		return bias;
	}
}
