/*
 * Describes one shopping item for the wire. Every field except Id is nullable and left out of the
 * JSON when null, so a message can carry just Id plus whichever fields are set.
 */
using System;
using Newtonsoft.Json;

namespace ShoppingList.Contracts
{
    public class ShoppingItemMessage
    {
        /// <summary>
        /// Has no JsonProperty attribute, so it is always written under the key "Id", even when it
        /// is Guid.Empty.
        /// </summary>
        public Guid Id { get; set; }

        [JsonProperty("n", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("c", NullValueHandling = NullValueHandling.Ignore)]
        public string Category { get; set; }

        [JsonProperty("a", NullValueHandling = NullValueHandling.Ignore)]
        public string Aisle { get; set; }

        [JsonProperty("co", NullValueHandling = NullValueHandling.Ignore)]
        public int? ChosenOn { get; set; }

        [JsonProperty("q", NullValueHandling = NullValueHandling.Ignore)]
        public string Quantity { get; set; }

        /// <summary>
        /// Because these bools are nullable, an explicit false is still written; only null is
        /// omitted.
        /// </summary>
        [JsonProperty("p", NullValueHandling = NullValueHandling.Ignore)]
        public bool? PromptForQuantity { get; set; }

        [JsonProperty("po", NullValueHandling = NullValueHandling.Ignore)]
        public int? PurchasedOn { get; set; }

        [JsonProperty("pq", NullValueHandling = NullValueHandling.Ignore)]
        public string PurchasedQuantity { get; set; }

        [JsonProperty("io", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsOneOffItem { get; set; }

        [JsonProperty("f", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsFavourite { get; set; }
    }
}
