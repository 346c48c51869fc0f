using UnityEngine;

public class RandomRate : MonoBehaviour
{
	/// <summary>
	/// Weighted pick; for example, weights {1, 3} give index 1 about 75% of the time. Empty or
	/// all-zero weights return 0.
	/// </summary>
	public static int Get (float[] rates)
	{
		float total = 0f;
		foreach (float rate in rates) {
			total += rate;
		}


		float randomValue = Random.value * total;


		for (int i = 0; i < rates.Length; i++) {

			randomValue -= rates [i];

			if (randomValue < 0) {
				return i;
			}
		}

		// Random.value can be 1, or rounding can leave a remainder: the last weighted index is picked.
		for (int i = rates.Length - 1; i >= 0; i--) {
			if (rates [i] > 0) {
				return i;
			}
		}

		// エラー
		return 0;
	}
}
