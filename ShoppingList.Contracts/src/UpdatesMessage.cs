/*
 * Lists changed items and deleted item ids; a null list is left out of the JSON entirely.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ShoppingList.Contracts
{
    public class UpdatesMessage
    {
        [JsonProperty("u", NullValueHandling = NullValueHandling.Ignore)]
        public List<ShoppingItemMessage> UpdatedItems { get; set; }

        [JsonProperty("d", NullValueHandling = NullValueHandling.Ignore)]
        public List<Guid> DeletedItems { get; set; }
    }
}
