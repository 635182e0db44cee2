/*
 * Holds the Connect payload: a household key, a version number, a Guid nonce and a list of items,
 * all under one-letter JSON keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ShoppingList.Contracts
{
    public class ConnectMessage
    {
        [JsonProperty("k")]
        public string HouseholdKey { get; set; }

        [JsonProperty("v")]
        public int LastVersion { get; set; }

        [JsonProperty("n")]
        public Guid Nonce { get; set; }

        [JsonProperty("i")]
        public List<ShoppingItemMessage> Items { get; set; }
    }
}
