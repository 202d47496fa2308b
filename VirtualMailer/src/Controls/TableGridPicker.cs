/*
 * Shows a fixed 10 by 8 grid of 20-pixel cells for picking table dimensions. Mouse moves map the
 * pointer to a one-based column and row in _hoverCell, and repaint only when that cell changes. A
 * click raises TableSelected with columns as X and rows as Y, but only once a move has set a cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VirtualMailer.Controls
{
    public class TableGridPicker : UserControl
    {
        public event EventHandler<Point> TableSelected;

        private int _cols = 10;
        private int _rows = 8;
        private int _cellSize = 20;
        /// <summary>
        /// (-1, -1) means no cell hovered yet, which blocks clicks and shows the default label.
        /// </summary>
        private Point _hoverCell = new Point(-1, -1);

        public TableGridPicker()
        {
            this.DoubleBuffered = true;
            // One extra pixel of width keeps the last cell's right edge visible; 20 extra rows
            // hold the label.
            this.Size = new Size(_cols * _cellSize + 1, _rows * _cellSize + 20);
            this.BackColor = Color.White;
            this.BorderStyle = BorderStyle.FixedSingle;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Divide for a zero-based cell, add 1, clamp to the grid: X = 45 gives 45 / 20 + 1 =
            // 3.
            int col = Math.Min((e.X / _cellSize) + 1, _cols);
            int row = Math.Min((e.Y / _cellSize) + 1, _rows);
            if (col > 0 && row > 0)
            {
                if (col != _hoverCell.X || row != _hoverCell.Y)
                {
                    _hoverCell = new Point(col, row);
                    this.Invalidate();
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (_hoverCell.X > 0 && _hoverCell.Y > 0)
            {
                TableSelected?.Invoke(this, _hoverCell);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            for (int r = 0; r < _rows; r++)
            {
                for (int c = 0; c < _cols; c++)
                {
                    Rectangle cellRect = new Rectangle(c * _cellSize, r * _cellSize, _cellSize, _cellSize);
                    // Hover (3, 2) fills zero-based columns 0 to 2 and rows 0 to 1.
                    if (c < _hoverCell.X && r < _hoverCell.Y)
                    {
                        g.FillRectangle(SystemBrushes.Highlight, cellRect);
                        g.DrawRectangle(SystemPens.HighlightText, cellRect);
                    }
                    else
                    {
                        g.DrawRectangle(SystemPens.GrayText, cellRect);
                    }
                }
            }

            string label = _hoverCell.X > 0 ? string.Format("{0} x {1} Table", _hoverCell.X, _hoverCell.Y) : "Insert Table";
            g.DrawString(label, this.Font, Brushes.Black, 2, _rows * _cellSize + 2);
        }
    }
}
