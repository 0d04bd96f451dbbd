// Stand-in for HalconDotNet (outside machine-vision engine): HDrawingObject, a shape the user
// edits with the mouse in an engine window. Here it is a rectangle that code can create, move
// by its parameters and read back; there is no mouse editing, so the resize and drag callbacks
// are kept but never called.

using System;
using System.Collections.Generic;

namespace HalconDotNet
{
    /// <summary>An editable rectangle.</summary>
    public class HDrawingObject : IDisposable
    {
        /// <summary>Called after the user has resized or dragged the shape, with the event type.</summary>
        public delegate void HDrawingObjectCallbackClass(HDrawingObject drawid, HWindow window, string type);

        private readonly List<HDrawingObjectCallbackClass> callbacks = new List<HDrawingObjectCallbackClass>();
        private double row1, column1, row2, column2;

        /// <summary>Makes this a rectangle from (row1, column1) to (row2, column2).</summary>
        public void CreateDrawingObjectRectangle1(HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            this.row1 = row1;
            this.column1 = column1;
            this.row2 = row2;
            this.column2 = column2;
        }

        public void OnResize(HDrawingObjectCallbackClass f)
        {
            callbacks.Add(f);
        }

        public void OnDrag(HDrawingObjectCallbackClass f)
        {
            callbacks.Add(f);
        }

        /// <summary>
        /// Sets parameters by name; "row1", "column1", "row2" and "column2" move the rectangle,
        /// all other names (colours, line styles) are ignored.
        /// </summary>
        public void SetDrawingObjectParams(HTuple genParamName, HTuple genParamValue)
        {
            string[] names = genParamName.ToSArr();
            double[] values = genParamValue.ToDArr();
            if (names.Length != values.Length)
            {
                throw new ArgumentException("Each parameter name needs one value.");
            }
            for (int i = 0; i < names.Length; i++)
            {
                switch (names[i])
                {
                    case "row1":
                        row1 = values[i];
                        break;
                    case "column1":
                        column1 = values[i];
                        break;
                    case "row2":
                        row2 = values[i];
                        break;
                    case "column2":
                        column2 = values[i];
                        break;
                }
            }
        }

        /// <summary>The region the rectangle covers.</summary>
        public HObject GetDrawingObjectIconic()
        {
            return new HRegion(row1, column1, row2, column2);
        }

        public void Dispose()
        {
            callbacks.Clear();
        }

        /// <summary>The drawing object as a handle tuple, as the operators take it.</summary>
        public static implicit operator HTuple(HDrawingObject drawingObject) => HTuple.FromValues(drawingObject);
    }
}
