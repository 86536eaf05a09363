/*
 * Keeps five ranked rows, each holding a score and a time, mirrored in a text file named
 * MyScore.txt in the working directory. The constructor loads all ten numbers from that file, and
 * the getters read rows by a one-based index. Each save method updates one field and rewrites the
 * whole file in the same line order the constructor reads, so a file written here can be loaded
 * back.
 */
using System;
using System.IO;

namespace WildTrain
{
    class HighScore
    {
        /// <summary>
        /// One slot of the table; both fields are 0 until loaded.
        /// </summary>
        struct Row
        {
            public int score;
            public int time;
        }
        Row row1;
        Row row2;
        Row row3;
        Row row4;
        Row row5;

        /// <summary>
        /// Index is one-based, from 1 to 5; any other value, such as 0 or 6, returns 0 rather than
        /// throwing.
        /// </summary>
        public int GetScore(int index)
        {
            switch (index)
            {
                case (1):
                    return row1.score;
                case (2):
                    return row2.score;
                case (3):
                    return row3.score;
                case (4):
                    return row4.score;
                case (5):
                    return row5.score;
            }
            return 0;
        }

        /// <summary>
        /// Same one-based lookup as GetScore, returning 0 for an index outside 1 to 5.
        /// </summary>
        public int GetTime(int index)
        {
            switch (index)
            {
                case (1):
                    return row1.time;
                case (2):
                    return row2.time;
                case (3):
                    return row3.time;
                case (4):
                    return row4.time;
                case (5):
                    return row5.time;
            }
            return 0;
        }

        public HighScore()
        {
            row1 = new Row();
            row2 = new Row();
            row3 = new Row();
            row4 = new Row();
            row5 = new Row();
            String strText;
            using StreamReader reader = new StreamReader("MyScore.txt");
            strText = reader.ReadLine();
            // ReadLine returns null past the end of the file, and int.Parse throws on that null.
            row1.score = int.Parse(strText);
            strText = reader.ReadLine();
            row1.time = int.Parse(strText);
            strText = reader.ReadLine();
            row2.score = int.Parse(strText);
            strText = reader.ReadLine();
            row2.time = int.Parse(strText);
            strText = reader.ReadLine();
            row3.score = int.Parse(strText);
            strText = reader.ReadLine();
            row3.time = int.Parse(strText);
            strText = reader.ReadLine();
            row4.score = int.Parse(strText);
            strText = reader.ReadLine();
            row4.time = int.Parse(strText);
            strText = reader.ReadLine();
            row5.score = int.Parse(strText);
            strText = reader.ReadLine();
            row5.time = int.Parse(strText);
            reader.Close();
        }

        public void SaveScore (int index, int score)
        {
            // Creating the StreamWriter empties the existing file at once, before any value is
            // written.
            TextWriter writer = new StreamWriter("MyScore.txt");
            // An index outside 1 to 5 changes no row, but the file is still rewritten with the
            // current values.
            switch (index)
            {
                case (1):
                    row1.score = score;
                    break;
                case (2):
                    row2.score = score;
                    break;
                case (3):
                    row3.score = score;
                    break;
                case (4):
                    row4.score = score;
                    break;
                case (5):
                    row5.score = score;
                    break;
            }
            // The order must match the constructor: score then time, from row 1 through row 5.
            writer.WriteLine(row1.score);
            writer.WriteLine(row1.time);
            writer.WriteLine(row2.score);
            writer.WriteLine(row2.time);
            writer.WriteLine(row3.score);
            writer.WriteLine(row3.time);
            writer.WriteLine(row4.score);
            writer.WriteLine(row4.time);
            writer.WriteLine(row5.score);
            writer.WriteLine(row5.time);
            // Close flushes the buffered lines to disk; until then the file may still be empty.
            writer.Close();
        }

        public void SaveTime (int index, int time) {
            // Works like SaveScore but sets the time field of the chosen row, with the same
            // rewrite of all ten lines.
            TextWriter writer = new StreamWriter("MyScore.txt");
            switch (index)
            {
                case (1):
                    row1.time = time;
                    break;
                case (2):
                    row2.time = time;
                    break;
                case (3):
                    row3.time = time;
                    break;
                case (4):
                    row4.time = time;
                    break;
                case (5):
                    row5.time = time;
                    break;
            }
            writer.WriteLine(row1.score);
            writer.WriteLine(row1.time);
            writer.WriteLine(row2.score);
            writer.WriteLine(row2.time);
            writer.WriteLine(row3.score);
            writer.WriteLine(row3.time);
            writer.WriteLine(row4.score);
            writer.WriteLine(row4.time);
            writer.WriteLine(row5.score);
            writer.WriteLine(row5.time);
            writer.Close();
        }
    }
}
