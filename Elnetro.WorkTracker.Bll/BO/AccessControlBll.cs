/*
 * Manages RFID cards and door access logs through repositories taken from one unit of work. Card
 * reads return deferred queries that load the linked employee, while inserts and updates stamp
 * ChangeDate and save at once. GetLastChange, GetUpdatedListSince and GetLastAccessLog give a
 * caller the newest timestamps and the cards changed after a given one. InsertAccessLogList
 * resolves each log's hex tag to a card id before saving the whole batch in one Save call.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class AccessControlBll : GenericBaseBll<RfidCard>
    {
        private readonly IGenericUnitOfWork _unitOfWork;
        public AccessControlBll(IGenericUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Returns a query that has not yet run; by default cards with any DisabledDate set are
        /// left out, and passing true keeps them.
        /// </summary>
        public IQueryable<RfidCard> GetAllCards(bool includeDisabled = false)
        {
            var query = _unitOfWork.RepositoryFor<RfidCard>().Query()
                .Include(e => e.Employee);
            if (!includeDisabled)
                query = query.Where(x => x.DisabledDate == null);
            
            return query;
        }

        public IQueryable<DoorAccessLog> GetDoorAccessLogs()
        {
            return _unitOfWork.RepositoryFor<DoorAccessLog>().Query()
                .Include(e => e.RfidCard)
                .Include(e => e.RfidCard.Employee);
        }

        public void InsertRfidCard(RfidCard card)
        {
            IGenericRepository<RfidCard> cardRepo = _unitOfWork.RepositoryFor<RfidCard>();
            try 
            {
                // Both timestamps get the same local time, so a new card also counts as changed
                // for GetUpdatedListSince.
                card.ChangeDate = card.CreationDate = DateTime.Now;
                cardRepo.Insert(card);
                _unitOfWork.Save();
            }
            catch (Exception) 
            {
                throw;
            }
        }
        
        public void UpdateRfidCard(RfidCard card)
        {
            IGenericRepository<RfidCard> cardRepo = _unitOfWork.RepositoryFor<RfidCard>();
            try 
            {
                // Single throws when no card, or more than one, has this Id; only the five fields
                // below are copied, so the stored CreationDate is kept.
                var sCard = cardRepo.Query(x => x.Id == card.Id).Single();
                sCard.ChangeDate = DateTime.Now;
                sCard.DisabledDate = card.DisabledDate;
                sCard.Name = card.Name;
                sCard.TagIdentifier = card.TagIdentifier;
                sCard.IdEmployee = card.IdEmployee;

                cardRepo.Update(sCard);
                _unitOfWork.Save();
            }
            catch (Exception) 
            {
                throw;
            }
        }

        public DateTime GetLastChange()
        {
            IGenericRepository<RfidCard> cardRepo = _unitOfWork.RepositoryFor<RfidCard>();
            try
            {
                var query = cardRepo.Query().OrderByDescending(x => x.ChangeDate).Select(x => x.ChangeDate);
                // With no rows this gives DateTime.MinValue, so feeding it to GetUpdatedListSince
                // returns every card changed after MinValue.
                return query.Any() ? query.First() : DateTime.MinValue;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public DateTime GetLastAccessLog()
        {
            IGenericRepository<DoorAccessLog> cardRepo = _unitOfWork.RepositoryFor<DoorAccessLog>();
            try
            {
                var query = cardRepo.Query().OrderByDescending(x => x.Date).Select(x => x.Date);
                // Same pattern as GetLastChange, on the log Date, with MinValue when there are no
                // logs.
                return query.Any() ? query.First() : DateTime.MinValue;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public ICollection<RfidCard> GetUpdatedListSince(DateTime lastChange)
        {
            IGenericRepository<RfidCard> cardRepo = _unitOfWork.RepositoryFor<RfidCard>();
            try
            {
                // The comparison is strict: a card changed exactly at lastChange is not returned
                // again; disabled cards are included and the employee is not loaded.
                return cardRepo.Query().Where(x => x.ChangeDate > lastChange).ToList();
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        public int GetCardIdByHexIdentifier(string hexIdentifier)
        {
            // Returns 0 when no card has this tag, since FirstOrDefault on an int projection gives
            // 0.
            return _unitOfWork.RepositoryFor<RfidCard>().Query(x => x.TagIdentifier == hexIdentifier)
                .Select(x => x.Id)
                .FirstOrDefault();
        }

        public void InsertAccessLogList(List<DoorAccessLog> logList)
        {
            IGenericRepository<DoorAccessLog> readerRepo = _unitOfWork.RepositoryFor<DoorAccessLog>();
            foreach (var log in logList)
            {
                // Each lookup runs its own query before any insert, so a list of n logs costs n
                // lookups.
                int idCard = GetCardIdByHexIdentifier(log.RfidCardHex);
                log.IdRfidCard = idCard;
                // Zero is the not-found value from GetCardIdByHexIdentifier; the log is still
                // stored with its RfidCardHex but no card link.
                if (idCard == 0)
                    log.IdRfidCard = null; //Could not find card in Db
            }
            try
            {
                foreach (var log in logList)
                {
                    readerRepo.Insert(log);
                }
                // One Save call covers the whole list, made only after every log has been queued.
                _unitOfWork.Save();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
