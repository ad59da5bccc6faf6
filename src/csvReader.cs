/*
 * Turns text into a grid indexed [column, row] by splitting on each '\n' and then on each ',',
 * with quoted commas split too. Doubled quotes collapse to one. With CRLF text, each line keeps
 * its trailing '\r'.
 */
using UnityEngine;

public class csvReader : MonoBehaviour {

    public static string[,] SplitCsvGrid(string csvText) {
        string[] lines = csvText.Split("\n"[0]);

        // finds the max width of row
        int width = 0;
        for (int i = 0; i < lines.Length; i++) {
            string[] row = SplitCsvLine(lines[i]);
            width = Mathf.Max(width, row.Length);
        }

        // creates new 2D string grid to output to
        string[,] outputGrid = new string[width + 1, lines.Length + 1];
        for (int y = 0; y < lines.Length; y++) {
            string[] row = SplitCsvLine(lines[y]);
            for (int x = 0; x < row.Length; x++) {
                outputGrid[x, y] = row[x];
                outputGrid[x, y] = outputGrid[x, y].Replace("\"\"", "\"");
            }
        }

        return outputGrid;
    }

    public static string[] SplitCsvLine(string line) {
        string[] output;
        output = line.Split(","[0]);
        return output;
    }
}
