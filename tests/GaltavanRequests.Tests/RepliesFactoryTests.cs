/*
 * Walks every RequestType value through RepliesFactory.CreateReply: Unknown must give null, and
 * each other type must give a reply with result Ok whose Type equals the request type. RoutesNC
 * and RoutesPersonNC instead map to Routes and RoutesPerson.
 */
using System;
using Galtavan.Requests;
using Xunit;

namespace GaltavanRequests.Tests
{
	public class RepliesFactoryTests
	{
		[Fact]
		public void EveryRequestTypeGetsAReplyOfItsOwnType()
		{
			foreach (RequestType type in Enum.GetValues(typeof(RequestType)))
			{
				GaltavanReply reply = RepliesFactory.CreateReply(type);
				if (type == RequestType.Unknown)
				{
					Assert.Null(reply);
					continue;
				}
				Assert.True(reply != null, "no reply for " + type);
				// The not-complete route kinds share the reply class of the full ones.
				RequestType expected = type == RequestType.RoutesNC ? RequestType.Routes
					: type == RequestType.RoutesPersonNC ? RequestType.RoutesPerson : type;
				Assert.True(expected == reply.Type, type + " gives a reply of type " + reply.Type);
				Assert.Equal(ResultCodes.Ok, reply.ResultCode);
			}
		}
	}
}
