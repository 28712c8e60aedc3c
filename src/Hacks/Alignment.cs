/*
 * Marks which lines of text a differ from text b by aligning their lines. align fills the shared
 * static matrix with scores and back-pointers. diff then walks the matrix back from its
 * bottom-right corner and turns each gap or mismatch into a character range of a. diff relies on
 * align having just run, and matrix keeps only the latest call's result.
 */
using System;
using System.Collections.Generic;

namespace CAN_Wake_Configurator.Hacks {
    class Alignment {

        private static Cell[,] matrix;

        class Cell {
            public enum Predecessor { TOP, LEFT, TOPLEFT };

            public int val;
            public Predecessor prev;
        }

        /// <summary>
        /// Ranges are (start, end) offsets into a, with end exclusive and covering the newline,
        /// listed from the last line backwards; a line may repeat. Example: a = "x\nyz" and b =
        /// "x\nq" yield [(2, 5)] for the yz/q mismatch.
        /// </summary>
        public static List<Tuple<int, int>> diff(string a, string b)
        {
            string[] aLines = a.Split('\n');
            int[] aLineStarts = new int[aLines.Length + 1];
            aLineStarts[0] = 0;

            for (int i=1; i<=aLines.Length; i++) {
                // Each start is the previous start plus that line's length plus one for the
                // newline, so "x\nyz" gives 0, 2, 5; the last entry is one past a.Length.
                aLineStarts[i] = aLines[i - 1].Length + 1 + aLineStarts[i - 1];
            }
            string[] bLines = b.Split('\n');
            align(aLines, bLines);



            int lastANum = aLines.Length;
            int lastBNum = bLines.Length;

            List<Tuple<int, int>> areasAInB = new List<Tuple<int, int>>();
            while (lastBNum > 0 || lastANum > 0)
            {
                if (matrix[lastANum, lastBNum].prev.Equals(Cell.Predecessor.LEFT)) {
                    areasAInB.Add(new Tuple<int, int>(lastANum == 0 ? 0 : aLineStarts[lastANum - 1], aLineStarts[lastANum]));
                    lastANum--;
                } else if (matrix[lastANum, lastBNum].prev.Equals(Cell.Predecessor.TOP)) {
                    // A line found only in b has no span in a, so the current line of a is
                    // reported instead, or (0, 0) before the first line.
                    areasAInB.Add(new Tuple<int, int>(lastANum == 0 ? 0 : aLineStarts[lastANum - 1], aLineStarts[lastANum]));
                    lastBNum--;
                } else if (matrix[lastANum, lastBNum].prev.Equals(Cell.Predecessor.TOPLEFT)) {
                    if (matrix[lastANum, lastBNum].val < matrix[lastANum - 1, lastBNum - 1].val) { //mismatch -> swap it or delete
                        areasAInB.Add(new Tuple<int, int>(lastANum == 0 ? 0 : aLineStarts[lastANum - 1], aLineStarts[lastANum]));
                    }
                    lastANum--;
                    lastBNum--;
                }
            }

            return areasAInB;
        }

        private static void align(string[] aLines, string[] bLines) {

            matrix = new Cell[aLines.Length + 1, bLines.Length + 1];

            for (int i = 0; i < aLines.Length + 1; i++) {
                matrix[i,0] = new Cell();
                matrix[i,0].val = -i;
                matrix[i,0].prev = Cell.Predecessor.LEFT;

            }
            for (int i = 0; i < bLines.Length + 1; i++)
            {
                matrix[0,i] = new Cell();
                matrix[0,i].val = -i;
                matrix[0,i].prev = Cell.Predecessor.TOP;
            }

            for (int i = 1; i < aLines.Length+1; i++) {
                for (int j = 1; j < bLines.Length+1; j++) {
                    matrix[i,j]=new Cell();
                    int topleft;
                    if (aLines[i-1].Equals(bLines[j-1])) {
                        topleft = matrix[i - 1, j - 1].val + 1;
                    } else {
                        topleft = matrix[i-1, j-1].val - 1;
                    }
                    int left = matrix[i, j-1].val - 1;
                    int top = matrix[i-1, j].val - 1;

                    // A match scores +1, and a mismatch or gap scores -1. The diagonal wins only
                    // when it is strictly best, and a tie between gaps takes the step back in a.
                    // Here TOP marks a step back in b and LEFT a step back in a, as diff reads
                    // them.
                    if (topleft>top && topleft>left) {
                        matrix[i,j].val=topleft;
                        matrix[i,j].prev=Cell.Predecessor.TOPLEFT;
                    } else if (left > top) {
                        matrix[i,j].val=left;
                        matrix[i,j].prev=Cell.Predecessor.TOP;
                    } else {
                        matrix[i,j].val=top;
                        matrix[i,j].prev=Cell.Predecessor.LEFT;
                    }
                 }
            }
        }
    }
}
