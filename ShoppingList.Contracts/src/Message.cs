/*
 * Wraps a payload in an envelope of a name and a JSON body, and unwraps it again. Each Create
 * overload converts its argument to a JToken under a fixed name. Visit maps that name back to a
 * type, converts the body and calls the matching visitor overload. The three names in Create and
 * in Visit must stay identical, or a round trip throws.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ShoppingList.Contracts
{
    public class Message
    {
        [JsonProperty("n")]
        public string Name { get; set; }

        [JsonProperty("b")]
        public JToken Body { get; set; }

        public static Message Create(ConnectMessage msg)
        {
            return new Message
            {
                Name = "Connect",
                Body = JToken.FromObject(msg)
            };
        }

        /// <summary>
        /// The overload is picked by the argument's compile-time type. An UpdatesPushMessage held
        /// in an UpdatesMessage variable is named Update, though FromObject still writes its v and
        /// n fields.
        /// </summary>
        public static Message Create(UpdatesMessage msg)
        {
            return new Message
            {
                Name = "Update",
                Body = JToken.FromObject(msg)
            };
        }

        public static Message Create(UpdatesPushMessage msg)
        {
            return new Message
            {
                Name = "Push",
                Body = JToken.FromObject(msg)
            };
        }

        public void Visit(IMessageVisitor visitor)
        {
            // The comparison is exact and case-sensitive, so "connect" or an empty name reaches
            // the default branch and throws ArgumentException.
            switch(Name)
            {
                case "Connect":
                    visitor.Accept(Body.ToObject<ConnectMessage>());
                    break;
                case "Update":
                    visitor.Accept(Body.ToObject<UpdatesMessage>());
                    break;
                case "Push":
                    visitor.Accept(Body.ToObject<UpdatesPushMessage>());
                    break;
                default:
                    throw new ArgumentException(string.Format("Unknown message type {0}", Name));
            }
        }
    }
}
