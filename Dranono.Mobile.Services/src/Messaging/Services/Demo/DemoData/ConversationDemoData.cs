/*
 * Builds an in-memory set of messaging demo data as two linked collections: a list of thread
 * entries for a conversation list, and a dictionary that maps each thread id string to that
 * thread's full message history. The static constructor calls Init, and Init runs SetThreads and
 * SetMessages, each of which replaces its property with newly built objects. The two collections
 * use different response types (ThreadListResponse and MessagesResponse), so each thread's preview
 * message is a separate object that repeats the final history entry rather than pointing to it.
 * The only link between the two collections is the string form of the three Guid fields, and every
 * date is computed from DateTime.Today at the moment Init runs.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Messaging.Services.Queries;
using ThreadListResponse = Dranono.Mobile.Services.Messaging.Services.Queries.ThreadListResponse;

namespace Dranono.Mobile.Services.Messaging.Services.Demo.DemoData
{
    /// <summary>
    /// Static demo data for the messaging screens: three threads with one seller, each holding the
    /// last message for the list and the full message history for the thread view.
    /// </summary>
    public static class ConversationDemoData
    {
        /// <summary>
        /// Fixed thread ids tie each list entry in Threads to its history in Messages. Both use the
        /// same Guid.ToString() form, so changing one id changes both together.
        /// </summary>
        private static readonly Guid LPEThreadID = new Guid("15a04e8b-6be1-4fe8-b8ea-f6acc0eb021e");
        /// <summary>
        /// Guid(string) parses this literal while the type initializes, so a malformed value throws
        /// there and surfaces as a TypeInitializationException the first time the class is touched.
        /// It does not wait until a thread is looked up.
        /// </summary>
        private static readonly Guid GilesThomasThreadId = new Guid("5c2b381a-8594-4e3f-a774-7ddaf334284c");
        /// <summary>
        /// Static field initializers run in textual order before the static constructor body. All
        /// three ids are therefore set before Init calls ToString on them, and SetThreads and
        /// SetMessages never see Guid.Empty.
        /// </summary>
        private static readonly Guid NicoleGloverThreadId = new Guid("da048f89-4ba5-4ea6-aac4-75a0748ff7da");

        /// <summary>
        /// The static constructor fills Threads and Messages before first use, so neither is null
        /// when it is read.
        /// </summary>
        static ConversationDemoData() => Init();

        /// <summary>
        /// Calling this again rebuilds both collections with fresh objects and with dates counted
        /// from the current DateTime.Today. This drops any changes made to the earlier lists.
        /// </summary>
        public static void Init()
        {
            // The order of these two calls does not matter, because neither method reads what the
            // other one builds.
            SetThreads();
            // Both properties now point to new objects. A caller that saved a reference to the
            // earlier Threads list or Messages dictionary still holds the old instances, so it
            // must read the properties again to see the rebuilt data and the refreshed dates.
            SetMessages();
        }

        /// <summary>
        /// This holds one edge per thread. Each Node.Messages holds only the latest message, and it
        /// must match the last entry of that thread's list in Messages.
        /// </summary>
        public static List<ThreadListResponse.ThreadEdge> Threads { get; private set; }
        /// <summary>
        /// The key is the thread id string from Node.Id. A lookup with any other id throws
        /// KeyNotFoundException unless the caller uses TryGetValue.
        /// </summary>
        public static Dictionary<string, List<MessagesResponse.Node>> Messages { get; private set; }

        /// <summary>
        /// Builds the three thread edges in a fixed order: LPEThreadID, then GilesThomasThreadId,
        /// then NicoleGloverThreadId. Each edge has two participants, with the shared seller first
        /// and the other party second. The preview's Recipient sets only UserId and has no Contact,
        /// unlike the history entries, so code that reads a name from the preview recipient gets
        /// nothing there.
        /// </summary>
        private static void SetThreads()
        {
            // UserId 4 is the seller and is a participant in every thread. This same instance is
            // shared by all three threads, so changing it changes all three.
            var contactJameBoyle = new ThreadListResponse.Participant
            {
                UserId = 4,
                Contact = new ThreadListResponse.Contact
                {
                    Forename = "Jamie",
                    Surname = "Boyle"
                }
            };
            // All three threads point to this one Property instance, Id 8, so the threads list
            // shows the same property for each thread.
            var property = new ThreadListResponse.Property
            {
                Id = 8,
                Address = new ThreadListResponse.Address
                {
                    Line1 = "98",
                    Town = "Birmingham",
                    Postcode = "B26 3XA"
                }
            };

            // Each preview date is later than the one before it: 09:30 eight days ago, then 10:07
            // six days ago, then 17:45 five days ago. The list therefore runs oldest first, and a
            // screen that wants the newest thread at the top has to sort it. Each edge's Node.Id
            // equals one key in Messages, so Messages[edge.Node.Id] gets that thread's history.
            // The seller Participant is shared, but each Participants list is its own new
            // instance.
            Threads = new List<ThreadListResponse.ThreadEdge>
            {
                new ThreadListResponse.ThreadEdge
                {
                    // Every cursor is empty, so a caller that pages by cursor gets nothing further
                    // to load.
                    Cursor = "",
                    Node = new ThreadListResponse.Node
                    {
                        Id = LPEThreadID.ToString(),
                        Participants = new List<ThreadListResponse.Participant>
                        {
                            contactJameBoyle,
                            new ThreadListResponse.Participant
                            {
                                UserId = 1,
                                Contact = new ThreadListResponse.Contact
                                {
                                    Forename = "Daniel",
                                    Surname = "Matthews"
                                }
                            }
                        },
                        Property = property,
                        Messages = new ThreadListResponse.Messages
                        {
                            Nodes = new List<ThreadListResponse.Node2>
                            {
                                new ThreadListResponse.Node2
                                {
                                    // This copies message Id 3 from the LPEThreadID history,
                                    // including its date, body and read flag. If that message
                                    // changes, change this copy too.
                                    Id = 3,
                                    Date = DateTime.Today.AddDays(-8).AddHours(9).AddMinutes(30),
                                    Body = "OK great, that works for me. I’ll see you at 2pm.",
                                    Read = true,
                                    Sender = new ThreadListResponse.Sender
                                    {
                                        UserId = 1,
                                        Contact = new ThreadListResponse.Contact
                                        {
                                            Forename = "Daniel",
                                            Surname = "Matthews"
                                        }
                                    },
                                    Recipient = new ThreadListResponse.Recipient
                                    {
                                        UserId = 4
                                    }
                                }
                            }
                        }
                    }
                },
                new ThreadListResponse.ThreadEdge {
                    Cursor = "",
                    Node = new ThreadListResponse.Node
                    {
                        Id = GilesThomasThreadId.ToString(),
                        Participants = new List<ThreadListResponse.Participant>
                        {
                            contactJameBoyle,
                            new ThreadListResponse.Participant
                            {
                                UserId = 5,
                                Contact = new ThreadListResponse.Contact
                                {
                                    Forename = "Giles",
                                    Surname = "Thomas"
                                }
                            }
                        },
                        Property = property,
                        Messages = new ThreadListResponse.Messages
                        {
                            Nodes = new List<ThreadListResponse.Node2>
                            {
                                new ThreadListResponse.Node2
                                {
                                    // This copies message Id 6, the last message of the
                                    // GilesThomasThreadId history, so the preview matches the
                                    // thread.
                                    Id = 6,
                                    Date = DateTime.Today.AddDays(-6).AddHours(10).AddMinutes(7),
                                    Body = "Great, thanks for your help! See you later.",
                                    Read = true,
                                    Sender = new ThreadListResponse.Sender
                                    {
                                        UserId = 5,
                                        Contact = new ThreadListResponse.Contact
                                        {
                                            Forename = "Giles",
                                            Surname = "Thomas"
                                        }
                                    },
                                    Recipient = new ThreadListResponse.Recipient
                                    {
                                        UserId = 4
                                    }
                                }
                            }
                        }
                    }
                },
                new ThreadListResponse.ThreadEdge {
                    Cursor = "",
                    Node = new ThreadListResponse.Node
                    {
                        Id = NicoleGloverThreadId.ToString(),
                        Participants = new List<ThreadListResponse.Participant>
                        {
                            contactJameBoyle,
                            new ThreadListResponse.Participant
                            {
                                UserId = 6,
                                Contact = new ThreadListResponse.Contact
                                {
                                    Forename = "Stuart",
                                    Surname = "Fox"
                                }
                            }
                        },
                        Property = property,
                        Messages = new ThreadListResponse.Messages
                        {
                            Nodes = new List<ThreadListResponse.Node2>
                            {
                                new ThreadListResponse.Node2
                                {
                                    // This copies message Id 9, the last message of the
                                    // NicoleGloverThreadId history, where the other participant is
                                    // UserId 6.
                                    Id = 9,
                                    Date = DateTime.Today.AddDays(-5).AddHours(17).AddMinutes(45),
                                    Body = "Great, thanks for getting back to me so quickly. I’ll be making an offer later.",
                                    Read = true,
                                    Sender = new ThreadListResponse.Sender
                                    {
                                        UserId = 6,
                                        Contact = new ThreadListResponse.Contact
                                        {
                                            Forename = "Stuart",
                                            Surname = "Fox"
                                        }
                                    },
                                    Recipient = new ThreadListResponse.Recipient
                                    {
                                        UserId = 4
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Each list is in ascending date order and message ids are unique across all threads (1 to
        /// 9). Dates are relative to today, so the demo always shows messages from 8, 6 and 5 days
        /// ago.
        /// </summary>
        private static void SetMessages()
        {
            // The collection initializer calls Add for each entry, so two equal keys would throw
            // ArgumentException while the type initializes. Keys are compared with the default
            // ordinal, case-sensitive string comparison, and Guid.ToString() gives the lowercase
            // hyphenated form, so an uppercase id string finds no entry. Every history follows the
            // same pattern: the other party writes, the seller replies, and the other party writes
            // again. The last sender is therefore always the non-seller, which matches the
            // preview's Sender. Within one thread the times climb by minutes; for example, Ids 4,
            // 5 and 6 fall at 10:02, 10:05 and 10:07 six days ago. Every message has Read set to
            // true.
            Messages = new Dictionary<string, List<MessagesResponse.Node>>
            {
                {
                    LPEThreadID.ToString(),
                    new List<MessagesResponse.Node>
                    {
                        new MessagesResponse.Node
                        {
                            // The date is built from today at midnight plus an offset. For
                            // example, Today.AddDays(-8).AddHours(8).AddMinutes(46) gives 08:46
                            // eight days ago, so no timestamp ever lands in the future.
                            Id = 1,
                            Date = DateTime.Today.AddDays(-8).AddHours(8).AddMinutes(46),
                            Body =
                                "Hi, are you free at 1.30pm today to sit down and talk through your valuation report? I can answer any questions you might have.",
                            Read = true,
                            Sender = new MessagesResponse.Sender
                            {
                                UserId = 1,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Daniel",
                                    Surname = "Matthews"
                                }
                            },
                            Recipient = new MessagesResponse.Recipient
                            {
                                UserId = 4,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Jamie",
                                    Surname = "Boyle"
                                }
                            }
                        },
                        new MessagesResponse.Node
                        {
                            Id = 2,
                            Date = DateTime.Today.AddDays(-8).AddHours(9).AddMinutes(23),
                            Body =
                                "Hi Daniel, I can’t do 1.30pm but I’ll be free by 2pm if that works for you?",
                            Read = true,
                            Sender = new MessagesResponse.Sender
                            {
                                UserId = 4,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Jamie",
                                    Surname = "Boyle"
                                }
                            },
                            Recipient = new MessagesResponse.Recipient
                            {
                                UserId = 1,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Daniel",
                                    Surname = "Matthews"
                                }
                            }
                        },
                        new MessagesResponse.Node
                        {
                            Id = 3,
                            Date = DateTime.Today.AddDays(-8).AddHours(9).AddMinutes(30),
                            Body = "OK great, that works for me. I’ll see you at 2pm.",
                            Read = true,
                            Sender = new MessagesResponse.Sender
                            {
                                UserId = 1,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Daniel",
                                    Surname = "Matthews"
                                }
                            },
                            Recipient = new MessagesResponse.Recipient
                            {
                                UserId = 4,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Jamie",
                                    Surname = "Boyle"
                                }
                            }
                        }
                    }
                },
                {
                    GilesThomasThreadId.ToString(),
                    new List<MessagesResponse.Node>
                    {
                        new MessagesResponse.Node
                        {
                            // Ids continue from the previous thread instead of restarting at 1,
                            // which keeps MessageId unique if messages from different threads are
                            // mixed.
                            Id = 4,
                            Date = DateTime.Today.AddDays(-6).AddHours(10).AddMinutes(2),
                            Body =
                                "Hi, I just want to confirm whether there is parking available at the property? If not, can you recommend somewhere I can park nearby? Thanks, Giles.",
                            Read = true,
                            Sender = new MessagesResponse.Sender
                            {
                                UserId = 5,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Giles",
                                    Surname = "Thomas"
                                }
                            },
                            Recipient = new MessagesResponse.Recipient
                            {
                                UserId = 4,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Jamie",
                                    Surname = "Boyle"
                                }
                            }
                        },
                        new MessagesResponse.Node
                        {
                            Id = 5,
                            Date = DateTime.Today.AddDays(-6).AddHours(10).AddMinutes(5),
                            Body =
                                "Hi Giles, there’s on-street parking available outside the property. Feel free to block the driveway.",
                            Read = true,
                            Sender = new MessagesResponse.Sender
                            {
                                UserId = 4,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Jamie",
                                    Surname = "Boyle"
                                }
                            },
                            Recipient = new MessagesResponse.Recipient
                            {
                                UserId = 5,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Giles",
                                    Surname = "Thomas"
                                }
                            }
                        },
                        new MessagesResponse.Node
                        {
                            Id = 6,
                            Date = DateTime.Today.AddDays(-6).AddHours(10).AddMinutes(7),
                            Body = "Great, thanks for your help! See you later.",
                            Read = true,
                            Sender = new MessagesResponse.Sender
                            {
                                UserId = 5,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Giles",
                                    Surname = "Thomas"
                                }
                            },
                            Recipient = new MessagesResponse.Recipient
                            {
                                UserId = 4,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Jamie",
                                    Surname = "Boyle"
                                }
                            }
                        }
                    }
                },
                {
                    NicoleGloverThreadId.ToString(),
                    new List<MessagesResponse.Node>
                    {
                        new MessagesResponse.Node
                        {
                            // AddMinutes(0) gives exactly 17:00, so this message sorts before the
                            // 17:33 and 17:45 messages that follow it.
                            Id = 7,
                            Date = DateTime.Today.AddDays(-5).AddHours(17).AddMinutes(0),
                            Body =
                                "Hey, I just had a quick question about the kitchen. Is the cooker included in the sale price?",
                            Read = true,
                            Sender = new MessagesResponse.Sender
                            {
                                UserId = 6,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Stuart",
                                    Surname = "Fox"
                                }
                            },
                            Recipient = new MessagesResponse.Recipient
                            {
                                UserId = 4,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Jamie",
                                    Surname = "Boyle"
                                }
                            }
                        },
                        new MessagesResponse.Node
                        {
                            Id = 8,
                            Date = DateTime.Today.AddDays(-5).AddHours(17).AddMinutes(33),
                            Body =
                                "Hi Stuart, it is. We’re planning on leaving the cooker fitted in the kitchen.",
                            Read = true,
                            Sender = new MessagesResponse.Sender
                            {
                                UserId = 4,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Jamie",
                                    Surname = "Boyle"
                                }
                            },
                            Recipient = new MessagesResponse.Recipient
                            {
                                UserId = 6,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Stuart",
                                    Surname = "Fox"
                                }
                            }
                        },
                        new MessagesResponse.Node
                        {
                            Id = 9,
                            Date = DateTime.Today.AddDays(-5).AddHours(17).AddMinutes(45),
                            Body = "Great, thanks for getting back to me so quickly. I’ll be making an offer later.",
                            Read = true,
                            Sender = new MessagesResponse.Sender
                            {
                                UserId = 6,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Stuart",
                                    Surname = "Fox"
                                }
                            },
                            Recipient = new MessagesResponse.Recipient
                            {
                                UserId = 4,
                                Contact = new MessagesResponse.Contact
                                {
                                    Forename = "Jamie",
                                    Surname = "Boyle"
                                }
                            }
                        }
                    }
                }
            };
        }
    }
}
