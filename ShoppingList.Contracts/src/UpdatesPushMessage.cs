/*
 * Adds a version number and a nonce to an update. The version is always written, even zero; the
 * nonce is dropped when null.
 */
using System;
using Newtonsoft.Json;

namespace ShoppingList.Contracts
{
    public class UpdatesPushMessage : UpdatesMessage
    {
        [JsonProperty("v")]
        public int NewVersion { get; set; }

        [JsonProperty("n", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? Nonce { get; set; }
    }
}
