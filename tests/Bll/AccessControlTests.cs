using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class AccessControlTests
    {
        private readonly World _world = new World();
        private readonly AccessControlBll _access;

        public AccessControlTests()
        {
            _access = new AccessControlBll(_world.UnitOfWork);
        }

        private RfidCard NewCard(string name, string tag, Employee owner)
        {
            var card = new RfidCard { Name = name, TagIdentifier = tag, IdEmployee = owner.IdEmployee };
            _access.InsertRfidCard(card);
            // The pause gives cards inserted one after another distinct change stamps, which the
            // ordering and GetLastChange asserts below rely on.
            Thread.Sleep(15);
            return card;
        }

        [Fact]
        public void Cards_are_stamped_on_insert_and_update_and_disabled_ones_are_listed_on_request()
        {
            // With no cards stored, the last change is DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, _access.GetLastChange());
            var anaCard = NewCard("Ana", "A1", _world.Ana);
            var luisCard = NewCard("Luis", "B2", _world.Luis);
            Assert.Equal(anaCard.CreationDate, anaCard.ChangeDate);
            Assert.Equal(luisCard.ChangeDate, _access.GetLastChange());

            // The update is a detached object carrying a 2000 creation date; the asserts below
            // expect the stored card to take the name but keep its own creation date and get a
            // newer change stamp.
            _access.UpdateRfidCard(new RfidCard { Id = anaCard.Id, Name = "Ana old", TagIdentifier = "A9", IdEmployee = _world.Ana.IdEmployee, DisabledDate = DateTime.Now, CreationDate = new DateTime(2000, 1, 1) });

            Assert.Equal("Ana old", anaCard.Name);
            Assert.NotEqual(new DateTime(2000, 1, 1), anaCard.CreationDate);
            Assert.True(anaCard.ChangeDate > luisCard.ChangeDate);
            // Luis's card, whose stamp equals the given time, is left out.
            Assert.Equal(new[] { anaCard }, _access.GetUpdatedListSince(luisCard.ChangeDate));
            // Ana's card is now disabled, so only the call with true lists it.
            Assert.Equal(new[] { "Luis" }, _access.GetAllCards().Select(c => c.Employee.Name));
            Assert.Equal(2, _access.GetAllCards(true).Count());
            Assert.Throws<InvalidOperationException>(() => _access.UpdateRfidCard(new RfidCard { Id = 999 }));
        }

        [Fact]
        public void Door_logs_keep_the_card_of_a_known_tag_only()
        {
            var card = NewCard("Ana", "A1", _world.Ana);
            Assert.Equal(DateTime.MinValue, _access.GetLastAccessLog());
            var latest = new DateTime(2025, 5, 6, 8, 0, 0);

            // "FF" matches no card, so its log is kept with a null card id, and the card-id lookup
            // gives 0.
            _access.InsertAccessLogList(new List<DoorAccessLog>
            {
                new DoorAccessLog { Date = latest.AddHours(-1), RfidCardHex = "A1" },
                new DoorAccessLog { Date = latest, RfidCardHex = "FF" }
            });

            var logs = _access.GetDoorAccessLogs().OrderBy(l => l.Date).ToList();
            Assert.Equal(card.Id, logs[0].IdRfidCard);
            Assert.Same(_world.Ana, logs[0].RfidCard.Employee);
            Assert.Null(logs[1].IdRfidCard);
            Assert.Equal(latest, _access.GetLastAccessLog());
            Assert.Equal(0, _access.GetCardIdByHexIdentifier("FF"));
        }

        [Fact]
        public void Access_logs_give_the_last_connection_and_role_names()
        {
            var logs = new AccessLogBll(_world.UnitOfWork);
            var first = new AccessLog { IdEmployee = _world.Ana.IdEmployee, LogInDateTime = new DateTime(2025, 1, 2) };
            // Ana has two logins, so her last connection is the later one; Luis has none and gets
            // null.
            _world.Add(first, new AccessLog { IdEmployee = _world.Ana.IdEmployee, LogInDateTime = new DateTime(2025, 3, 4) },
                new AspNetRole { Id = "r1", Name = "Administrator" });

            Assert.Equal(new DateTime(2025, 3, 4), logs.GetLastConnectionDateByIdEmployee(_world.Ana.IdEmployee));
            Assert.Null(logs.GetLastConnectionDateByIdEmployee(_world.Luis.IdEmployee));
            Assert.Equal("Administrator", logs.GetRoleName("r1"));
            Assert.Null(logs.GetRoleName("r2"));
            Assert.Same(first, logs.GetById(first.Id));
            Assert.Equal(2, logs.GetAll(_world.ReadBack(_world.Ana)).Count());
        }
    }
}
