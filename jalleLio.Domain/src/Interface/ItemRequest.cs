/*
 * Generic carriers that hold request values as positional Item properties, one class per count of
 * values. C# tells them apart by the number of type arguments, so ItemRequest<string> and
 * ItemRequest<int, string, string> are different classes under one name.
 */
namespace jalleLio.Domain.Interface
{
    /// <summary>
    /// Request payload of one value, sent as {"Item1": ...}.
    /// </summary>
    public class ItemRequest<T1>
    {
        /// <summary>
        /// Stores the argument without any check, so a null item1 stays null in Item1.
        /// </summary>
        public ItemRequest(T1 item1)
        {
            Item1 = item1;
        }

        /// <summary>
        /// The public setter lets a caller replace the value after construction.
        /// </summary>
        public T1 Item1 { get; set; }
    }

    /// <summary>
    /// Request payload of three values, sent as {"Item1", "Item2", "Item3"} in argument order.
    /// </summary>
    public class ItemRequest<T1, T2, T3>
    {
        /// <summary>
        /// Each argument goes to the property at the same position; for example (5, "a", true)
        /// gives Item1 = 5, Item2 = "a" and Item3 = true. Swapping two arguments of the same type
        /// still compiles but puts the values under the wrong keys.
        /// </summary>
        public ItemRequest(T1 item1, T2 item2, T3 item3)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
        }

        public T1 Item1 { get; set; }

        public T2 Item2 { get; set; }

        public T3 Item3 { get; set; }
    }

    /// <summary>
    /// Request payload of four values, sent as Item1..Item4 in argument order.
    /// </summary>
    public class ItemRequest<T1, T2, T3, T4>
    {
        public ItemRequest(T1 item1, T2 item2, T3 item3, T4 item4)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
        }

        public T1 Item1 { get; set; }

        public T2 Item2 { get; set; }

        public T3 Item3 { get; set; }

        public T4 Item4 { get; set; }
    }

    /// <summary>
    /// Request payload of eighteen values (the exam application), sent as Item1..Item18 in
    /// argument order.
    /// </summary>
    public class ItemRequest<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18>
    {
        /// <summary>
        /// With eighteen arguments, many possibly of one type, argument order alone decides which
        /// value lands in which Item property.
        /// </summary>
        public ItemRequest(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6, T7 item7, T8 item8, T9 item9,
            T10 item10, T11 item11, T12 item12, T13 item13, T14 item14, T15 item15, T16 item16, T17 item17, T18 item18)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
            Item5 = item5;
            Item6 = item6;
            Item7 = item7;
            Item8 = item8;
            Item9 = item9;
            Item10 = item10;
            Item11 = item11;
            Item12 = item12;
            Item13 = item13;
            Item14 = item14;
            Item15 = item15;
            Item16 = item16;
            Item17 = item17;
            Item18 = item18;
        }

        public T1 Item1 { get; set; }

        public T2 Item2 { get; set; }

        public T3 Item3 { get; set; }

        public T4 Item4 { get; set; }

        public T5 Item5 { get; set; }

        public T6 Item6 { get; set; }

        public T7 Item7 { get; set; }

        public T8 Item8 { get; set; }

        public T9 Item9 { get; set; }

        public T10 Item10 { get; set; }

        public T11 Item11 { get; set; }

        public T12 Item12 { get; set; }

        public T13 Item13 { get; set; }

        public T14 Item14 { get; set; }

        public T15 Item15 { get; set; }

        public T16 Item16 { get; set; }

        public T17 Item17 { get; set; }

        public T18 Item18 { get; set; }
    }
}
