/*
 * One chart point: a date label string and its numeric amount.
 */
using System;

namespace ShoppingList.Model
{
    public class ChartValueItem
    {
        public String StringDate { get; set; }
        public Double result { get; set; }
    }
}
