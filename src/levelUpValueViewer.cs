/*
 * Shows a job's per-level stat gains in five text columns, filled from fgm.GetJobArray.
 */
using UnityEngine;

public class levelUpValueViewer : MonoBehaviour {
	TextMesh[] arrs;
	void Awake(){
		arrs = new TextMesh[5];
		arrs[0] = transform.Find("vitStats").GetComponent<TextMesh>();
		arrs[1] = transform.Find("strStats").GetComponent<TextMesh>();
		arrs[2] = transform.Find("defStats").GetComponent<TextMesh>();
		arrs[3] = transform.Find("spdStats").GetComponent<TextMesh>();
		arrs[4] = transform.Find("rngStats").GetComponent<TextMesh>();
	}
	public void SetJob(fjob job){
		int[,] arr = fgm.GetJobArray(job);
		// Row i feeds text mesh i. Columns 1 to 5 become five lines and column 0 is skipped. A
		// zero shows as "-" and any other value as "+n", so a row {x,0,2,…} starts with "-\n+2\n".
		for (int i = 0;i < 5;i++){
			arrs[i].text = string.Empty;
			for (int j = 0;j < 5;j++){
				if (arr[i,j+1] == 0)
					arrs[i].text += "-\n";
				else
					arrs[i].text = arrs[i].text + "+" + arr[i,j+1] + "\n";
			}
		}
	}
}
