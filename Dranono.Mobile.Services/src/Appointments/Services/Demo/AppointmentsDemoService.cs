/*
 * Serves appointment screens in demo mode by implementing IAppointmentsService with canned data
 * instead of network calls. The class has no fields, so nothing carries over between calls and
 * they may come in any order or in parallel. Three list methods build paged replies whose node ids
 * (1 to 5 historic, 6 requested, 8 and 7 upcoming) feed GetAppointmentDetail, which only has
 * entries for 5 to 8; ids 1 to 4 from the historic list therefore reach its indexer with no match
 * and end in KeyNotFoundException. Every cursor argument is ignored. The three methods that would
 * change an appointment return no data at all and fail at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Dranono.Mobile.Services.Appointments.Services.Interfaces;
using Dranono.Mobile.Services.Appointments.Services.Queries;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Utils;
using Refit;
using AppointmentsListResponse = Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsListResponse;
using Constants = Dranono.Mobile.Services.Common.Utils.Constants;

namespace Dranono.Mobile.Services.Appointments.Services.Demo
{
    /// <summary>
    /// Demo implementation of IAppointmentsService. Every method waits about a second and then
    /// returns fixed sample data wrapped as a successful reply, so screens show their loading state
    /// and then their content just as they would against the live service. The ids, user ids and
    /// names are repeated across the list methods and GetAppointmentDetail, so an entry changed in
    /// one place has to be changed in the others too.
    /// </summary>
    public class AppointmentsDemoService : IAppointmentsService
    {
        /// <summary>
        /// Returns the single appointment for an id taken from the demo lists. Only ids 5, 6, 7 and
        /// 8 exist. Any other id makes the dictionary indexer throw KeyNotFoundException instead of
        /// returning a reply.
        /// </summary>
        public async Task<ApiResponse<Common.GraphQL.GraphQLResponse<AppointmentsDetailResponse.Data>>> GetAppointmentDetail(int id)
        {
            // The delay comes before the data is built, so the relative dates below are taken when
            // the delay ends, not when the call starts.
            await Task.Delay(1000);

            // The dictionary is rebuilt on every call, so dates such as
            // DateTime.Today.AddDays(2).AddHours(11) always stay relative to the current day. For
            // example, a call on the 10th gives 11:00 on the 12th. Entries 6, 7 and 8 mirror the
            // list nodes with the same ids: each has the same start time and status, and its
            // Viewer is the list node's Requester. Entry 5 holds an appointment with every
            // property left at its default.
            var appoinmentDetailList = new Dictionary<int, AppointmentsDetailResponse.Appointment>
            {
                {5, new AppointmentsDetailResponse.Appointment()},
                {6, new AppointmentsDetailResponse.Appointment()
                    {
                        Typename = "Viewing",
                        StartTime = DateTime.Today.AddDays(2).AddHours(11),
                        Status = "REQUESTED",
                        Property = new AppointmentsDetailResponse.Property()
                        {
                            Id = 8,
                            PrimaryImageUrl = "https://images.example/web-images/mobile_app/demo_propertyimage3.jpg",
                            Owner = new AppointmentsDetailResponse.Owner
                            {
                                UserId = 4,
                                Contact = new AppointmentsDetailResponse.Contact
                                {
                                    Fullname = Constants.DemoModeData.UserList.Seller.Name
                                }
                            },
                            Address = new AppointmentsDetailResponse.Address
                            {
                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                            },
                            Expert = new AppointmentsDetailResponse.Expert
                            {
                                UserId = 1,
                                Contact = new AppointmentsDetailResponse.Contact
                                {
                                    Fullname = Constants.DemoModeData.UserList.Expert.Name
                                }
                            }
                        },
                        Viewer = new AppointmentsDetailResponse.Viewer
                        {
                            UserId = 2,
                            Contact = new AppointmentsDetailResponse.Contact
                            {
                                Fullname = Constants.DemoModeData.UserList.Buyer2.Name
                            }
                        },
                        Host = new AppointmentsDetailResponse.Host
                        {
                            UserId = 4,
                            Contact = new AppointmentsDetailResponse.Contact
                            {
                                Fullname = Constants.DemoModeData.UserList.Seller.Name
                            },
                            Phones = new System.Collections.Generic.List<AppointmentsDetailResponse.Phone>()
                        }
                    }},
                {7, new AppointmentsDetailResponse.Appointment()
                    {
                        Typename = "Viewing",
                        StartTime = DateTime.Today.AddDays(1).AddHours(11),
                        Status = "CONFIRMED",
                        Property = new AppointmentsDetailResponse.Property()
                        {
                            Id = 8,
                            PrimaryImageUrl = "https://images.example/web-images/mobile_app/demo_propertyimage3.jpg",
                            Owner = new AppointmentsDetailResponse.Owner
                            {
                                UserId = 4,
                                Contact = new AppointmentsDetailResponse.Contact
                                {
                                    Fullname = Constants.DemoModeData.UserList.Seller.Name
                                }
                            },
                            Address = new AppointmentsDetailResponse.Address
                            {
                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                            },
                            Expert = new AppointmentsDetailResponse.Expert
                            {
                                UserId = 1,
                                Contact = new AppointmentsDetailResponse.Contact
                                {
                                    Fullname = Constants.DemoModeData.UserList.Expert.Name
                                }
                            }
                        },
                        Viewer = new AppointmentsDetailResponse.Viewer
                        {
                            UserId = 1,
                            Contact = new AppointmentsDetailResponse.Contact
                            {
                                Fullname = Constants.DemoModeData.UserList.Buyer1.Name
                            }
                        },
                        Host = new AppointmentsDetailResponse.Host
                        {
                            UserId = 4,
                            Contact = new AppointmentsDetailResponse.Contact
                            {
                                Fullname = Constants.DemoModeData.UserList.Seller.Name
                            },
                            Phones = new System.Collections.Generic.List<AppointmentsDetailResponse.Phone>()
                        }
                    }},
                {8, new AppointmentsDetailResponse.Appointment()
                    {
                        Typename = "Viewing",
                        StartTime = DateTime.Today.AddDays(1).AddHours(10).AddMinutes(30),
                        Status = "CONFIRMED",
                        Property = new AppointmentsDetailResponse.Property()
                        {
                            Id = 8,
                            PrimaryImageUrl = "https://images.example/web-images/mobile_app/demo_propertyimage3.jpg",
                            Owner = new AppointmentsDetailResponse.Owner
                            {
                                UserId = 4,
                                Contact = new AppointmentsDetailResponse.Contact
                                {
                                    Fullname = Constants.DemoModeData.UserList.Seller.Name
                                }
                            },
                            Address = new AppointmentsDetailResponse.Address
                            {
                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                            },
                            Expert = new AppointmentsDetailResponse.Expert
                            {
                                UserId = 1,
                                Contact = new AppointmentsDetailResponse.Contact
                                {
                                    Fullname = Constants.DemoModeData.UserList.Expert.Name
                                }
                            }
                        },
                        Viewer = new AppointmentsDetailResponse.Viewer
                        {
                            UserId = 8,
                            Contact = new AppointmentsDetailResponse.Contact
                            {
                                Fullname = Constants.DemoModeData.UserList.BuyerMaryWalters.Name
                            }
                        },
                        Host = new AppointmentsDetailResponse.Host
                        {
                            UserId = 4,
                            Contact = new AppointmentsDetailResponse.Contact
                            {
                                Fullname = Constants.DemoModeData.UserList.Seller.Name
                            },
                            Phones = new System.Collections.Generic.List<AppointmentsDetailResponse.Phone>()
                        }
                    }}
            };


            // The indexer throws for an id that has no entry; it never yields null. The
            // appointment object itself is placed in the reply without a copy, and a fresh one is
            // built on each call.
            var appointmentDetail = appoinmentDetailList[id];

            // The appointment is nested as Data.User.Appointment so callers read it through the
            // same path they use for a real GraphQL reply.
            var response = new Common.GraphQL.GraphQLResponse<AppointmentsDetailResponse.Data>
            {
                Data = new AppointmentsDetailResponse.Data
                {
                    User = new AppointmentsDetailResponse.User
                    {
                        Appointment = appointmentDetail
                    }
                }
            };

            // Every demo reply is built from an HttpResponseMessage with status 200, the content
            // object, and null settings, so callers always take their success path.
            return new ApiResponse<Common.GraphQL.GraphQLResponse<AppointmentsDetailResponse.Data>>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, response, null);
        }

        /// <summary>
        /// Returns five past appointments in a single page. HasNextPage is false and TotalCount
        /// matches the number of edges, so a caller asking for more will not request another page.
        /// The cursor argument does not change the result.
        /// </summary>
        public async Task<ApiResponse<Common.GraphQL.GraphQLResponse<AppointmentsListResponse.Data>>> GetHistoricAppointments(string cursor)
        {
            // The same one-second wait as the other methods, so all demo calls feel alike.
            await Task.Delay(1000);
            // Only the date part of this value is used below. The node rebuilds the time as 09:30,
            // so if it is now 15:47 on the 10th, the start time is 09:30 on the 8th.
            var twoDaysAgo = DateTime.Now.AddDays(-2);
            // The past entries fall between six and two days ago. Node 1 is a valuation; nodes 2
            // to 5 are viewings of property 8, each with Status "ATTENDED".
            var response = new Common.GraphQL.GraphQLResponse<AppointmentsListResponse.Data>
            {
                Data = new AppointmentsListResponse.Data
                {
                    User = new AppointmentsListResponse.User
                    {
                        Appointments = new AppointmentsListResponse.Appointments
                        {
                            PageInfo = new AppointmentsListResponse.PageInfo
                                { HasNextPage = false },
                            TotalCount = 5,
                            Edges = new System.Collections.Generic.List<AppointmentsListResponse.Edge>
                            {
                                new AppointmentsListResponse.Edge
                                {
                                    // Cursors here run "0" to "4" in edge order. In the requested
                                    // and upcoming lists they start at "1".
                                    Cursor = "0",
                                    Node = new AppointmentsListResponse.Node
                                    {
                                        Id = 1,
                                        Typename = "Valuation",
                                        StartTime = new DateTime(twoDaysAgo.Year, twoDaysAgo.Month, twoDaysAgo.Day, 9, 30, 0, 0),
                                        Status = "ATTENDED",
                                        Requester = new AppointmentsListResponse.Requester
                                        {
                                            UserId = 4,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = "Chris Harper"
                                            }
                                        },
                                        Responder = new AppointmentsListResponse.Responder
                                        {
                                            UserId = 1,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = "Robin Ellis"
                                            }
                                        },
                                        Property = new AppointmentsListResponse.Property
                                        {
                                            Id = 5,
                                            Address = new AppointmentsListResponse.Address
                                            {
                                                FullAddress = Constants.DemoModeData.PropertyList.SixtyFiveBarfordRoad.Address
                                            },
                                            Expert = new AppointmentsListResponse.Expert
                                            {
                                                UserId = 1
                                            }
                                        }
                                    }
                                },
                                new AppointmentsListResponse.Edge
                                {
                                    Cursor = "1",
                                    Node = new AppointmentsListResponse.Node
                                    {
                                        Id = 2,
                                        Typename = "VIEWING",
                                        StartTime = DateTime.Today.AddDays(-6).AddHours(16),
                                        Status = "ATTENDED",
                                        Requester = new AppointmentsListResponse.Requester
                                        {
                                            UserId = 7,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Buyer5.Name
                                            }
                                        },
                                        Responder = new AppointmentsListResponse.Responder
                                        {
                                            UserId = 4,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                               Fullname = Constants.DemoModeData.UserList.Seller.Name
                                            }
                                        },
                                        Property = new AppointmentsListResponse.Property
                                        {
                                           Id = 8,
                                            Address = new AppointmentsListResponse.Address
                                            {
                                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                                            },
                                            Expert = new AppointmentsListResponse.Expert
                                            {
                                                UserId = 1
                                            }
                                        }
                                    }
                                }
                                ,
                                new AppointmentsListResponse.Edge
                                {
                                    Cursor = "2",
                                    Node = new AppointmentsListResponse.Node
                                    {
                                        Id = 3,
                                        Typename = "VIEWING",
                                        StartTime = DateTime.Today.AddDays(-6).AddHours(15),
                                        Status = "ATTENDED",
                                        Requester = new AppointmentsListResponse.Requester
                                        {
                                            UserId = 5,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Buyer3.Name
                                            }
                                        },
                                        Responder = new AppointmentsListResponse.Responder
                                        {
                                            UserId = 4,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Seller.Name
                                            }
                                        },
                                        Property = new AppointmentsListResponse.Property
                                        {
                                            Id = 8,
                                            Address = new AppointmentsListResponse.Address
                                            {
                                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                                            },
                                            Expert = new AppointmentsListResponse.Expert
                                            {
                                                UserId = 1
                                            }
                                        }
                                    }
                                },
                                new AppointmentsListResponse.Edge
                                {
                                    Cursor = "3",
                                    Node = new AppointmentsListResponse.Node
                                    {
                                        Id = 4,
                                        Typename = "VIEWING",
                                        StartTime = DateTime.Today.AddDays(-5).AddHours(16).AddMinutes(30),
                                        Status = "ATTENDED",
                                        Requester = new AppointmentsListResponse.Requester
                                        {
                                            UserId = 3,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.BuyerSeller.Name
                                            }
                                        },
                                        Responder = new AppointmentsListResponse.Responder
                                        {
                                            UserId = 4,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Seller.Name
                                            }
                                        },
                                        Property = new AppointmentsListResponse.Property
                                        {
                                            Id = 8,
                                            Address = new AppointmentsListResponse.Address
                                            {
                                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                                            },
                                            Expert = new AppointmentsListResponse.Expert
                                            {
                                                UserId = 1
                                            }
                                        }
                                    }
                                },
                                new AppointmentsListResponse.Edge
                                {
                                    Cursor = "4",
                                    Node = new AppointmentsListResponse.Node
                                    {
                                        Id = 5,
                                        Typename = "VIEWING",
                                        StartTime = DateTime.Today.AddDays(-5).AddHours(14),
                                        Status = "ATTENDED",
                                        Requester = new AppointmentsListResponse.Requester
                                        {
                                            UserId = 6,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Buyer4.Name
                                            }
                                        },
                                        Responder = new AppointmentsListResponse.Responder
                                        {
                                            UserId = 4,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Seller.Name
                                            }
                                        },
                                        Property = new AppointmentsListResponse.Property
                                        {
                                            Id = 8,
                                            Address = new AppointmentsListResponse.Address
                                            {
                                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                                            },
                                            Expert = new AppointmentsListResponse.Expert
                                            {
                                                UserId = 1
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            // The reply is a successful 200 result, like the other methods.
            return new ApiResponse<Common.GraphQL.GraphQLResponse<AppointmentsListResponse.Data>>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, response, null);
        }

        /// <summary>
        /// Returns the single requested viewing, id 6, in one page with TotalCount 1. Its time and
        /// status match entry 6 in GetAppointmentDetail, so opening it from the list shows the same
        /// appointment.
        /// </summary>
        public async Task<ApiResponse<Common.GraphQL.GraphQLResponse<AppointmentsListResponse.Data>>> GetRequestedAppointments(string cursor)
        {
            // The same one-second wait as the other methods.
            await Task.Delay(1000);
            // Status "REQUESTED" separates this entry from the confirmed ones in the upcoming
            // list.
            var response = new Common.GraphQL.GraphQLResponse<AppointmentsListResponse.Data>
            {
                Data = new AppointmentsListResponse.Data
                {
                    User = new AppointmentsListResponse.User
                    {
                        Appointments = new AppointmentsListResponse.Appointments
                        {
                            PageInfo = new AppointmentsListResponse.PageInfo
                            { HasNextPage = false },
                            TotalCount = 1,
                            Edges = new System.Collections.Generic.List<AppointmentsListResponse.Edge>
                            {
                                new AppointmentsListResponse.Edge
                                {
                                    // This is the only edge in the list, and its cursor is "1".
                                    Cursor = "1",
                                    Node = new AppointmentsListResponse.Node
                                    {
                                        Id = 6,
                                        Typename = "Viewing",
                                        StartTime = DateTime.Today.AddDays(2).AddHours(11),
                                        Status = "REQUESTED",
                                        Requester = new AppointmentsListResponse.Requester
                                        {
                                            UserId = 2,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Buyer2.Name
                                            }
                                        },
                                        Responder = new AppointmentsListResponse.Responder
                                        {
                                            UserId = 4,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Seller.Name
                                            }
                                        },
                                        Property = new AppointmentsListResponse.Property
                                        {
                                            Id = 8,
                                            Address = new AppointmentsListResponse.Address
                                            {
                                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                                            },
                                            Expert = new AppointmentsListResponse.Expert
                                            {
                                                UserId = 1
                                            }
                                        }
                                    }
                              }
                            }
                        }
                    }
                }
            };
            // The reply is a successful 200 result, like the other methods.
            return new ApiResponse<Common.GraphQL.GraphQLResponse<AppointmentsListResponse.Data>>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, response, null);
        }

        /// <summary>
        /// Returns two confirmed viewings for tomorrow, ids 8 and 7, in one page with TotalCount 2.
        /// Edges are ordered by start time, with 10:30 before 11:00. Each node matches its entry in
        /// GetAppointmentDetail.
        /// </summary>
        public async Task<ApiResponse<Common.GraphQL.GraphQLResponse<AppointmentsListResponse.Data>>> GetUpcomingAppointments(string cursor)
        {
            // The same one-second wait as the other methods.
            await Task.Delay(1000);
            // Both nodes are for property 8, with responder user 4 and expert user 1, the same
            // people used in the detail entries.
            var response = new Common.GraphQL.GraphQLResponse<AppointmentsListResponse.Data>
            {
                Data = new AppointmentsListResponse.Data
                {
                    User = new AppointmentsListResponse.User
                    {
                        Appointments = new AppointmentsListResponse.Appointments
                        {
                            PageInfo = new AppointmentsListResponse.PageInfo
                                { HasNextPage = false },
                            TotalCount = 2,
                            Edges = new System.Collections.Generic.List<AppointmentsListResponse.Edge>
                            {
                                new AppointmentsListResponse.Edge
                                {
                                    // Edge cursors here are "1" and "2", following list order.
                                    Cursor = "1",
                                    Node = new AppointmentsListResponse.Node
                                    {
                                        Id = 8,
                                        Typename = "Viewing",
                                        StartTime = DateTime.Today.AddDays(1).AddHours(10).AddMinutes(30),
                                        Status = "CONFIRMED",
                                        Requester = new AppointmentsListResponse.Requester
                                        {
                                            UserId = 8,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.BuyerMaryWalters.Name
                                            }
                                        },
                                        Responder = new AppointmentsListResponse.Responder
                                        {
                                            UserId = 4,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Seller.Name
                                            }
                                        },
                                        Property = new AppointmentsListResponse.Property
                                        {
                                            Id = 8,
                                            Address = new AppointmentsListResponse.Address
                                            {
                                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                                            },
                                            Expert = new AppointmentsListResponse.Expert
                                            {
                                                UserId = 1
                                            }
                                        }
                                    }
                                },
                                new AppointmentsListResponse.Edge
                                {
                                    Cursor = "2",
                                    Node = new AppointmentsListResponse.Node
                                    {
                                        Id = 7,
                                        Typename = "Viewing",
                                        StartTime = DateTime.Today.AddDays(1).AddHours(11),
                                        Status = "CONFIRMED",
                                        Requester = new AppointmentsListResponse.Requester
                                        {
                                            UserId = 1,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Buyer1.Name
                                            }
                                        },
                                        Responder = new AppointmentsListResponse.Responder
                                        {
                                            UserId = 4,
                                            Contact = new AppointmentsListResponse.Contact
                                            {
                                                Fullname = Constants.DemoModeData.UserList.Seller.Name
                                            }
                                        },
                                        Property = new AppointmentsListResponse.Property
                                        {
                                            Id = 8,
                                            Address = new AppointmentsListResponse.Address
                                            {
                                                FullAddress = Constants.DemoModeData.PropertyList.NinetyEightSilvermereRoad.Address
                                            },
                                            Expert = new AppointmentsListResponse.Expert
                                            {
                                                UserId = 1
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // The reply is a successful 200 result, like the other methods.
            return new ApiResponse<Common.GraphQL.GraphQLResponse<AppointmentsListResponse.Data>>(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { RequestMessage = new System.Net.Http.HttpRequestMessage() }, response, null);
        }

        /// <summary>
        /// Confirming, cancelling and rescheduling need the live service, so demo mode throws.
        /// </summary>
        public Task<ApiResponse<Common.GraphQL.GraphQLResponse<ConfirmAppointmentResponse.Data>>> ConfirmAppointment(int id)
        {
            // The method is not marked async, so this exception is raised during the call itself
            // and is never stored in a returned Task. A caller that writes await
            // ConfirmAppointment(id) inside a try block still catches it, because the call runs
            // within that expression. Code that first saves the task and awaits it later sees the
            // exception at the line that saved the task. The id is never read, so every value,
            // including zero or a negative number, gives this same result.
            throw new DemoModeNotSupportedException();
        }

        /// <summary>
        /// Unlike the read methods above, this one has no one-second delay, so the failure reaches
        /// the caller immediately. The reason and comments arguments are not read, so any enum
        /// value or a null or empty comment string changes nothing.
        /// </summary>
        public Task<ApiResponse<Common.GraphQL.GraphQLResponse<CancelAppointmentResponse.Data>>> CancelAppointment(int id, AppointmentCancellationReasonType reason, string comments)
        {
            // The exception is thrown before any argument is looked at, so no argument validation
            // runs in demo mode and ArgumentException or similar is never raised here.
            throw new DemoModeNotSupportedException();
        }

        /// <summary>
        /// The newDate argument is not compared or range-checked. A past date, DateTime.MinValue,
        /// or a time equal to the current start all lead to the same immediate exception.
        /// </summary>
        public Task<ApiResponse<Common.GraphQL.GraphQLResponse<RescheduleAppointmentResponse.Data>>> RescheduleAppointment(int id, DateTime newDate)
        {
            // As in the other two methods, there is no async state machine here, so this is a
            // synchronous throw rather than a faulted Task.
            throw new DemoModeNotSupportedException();
        }
    }
}
