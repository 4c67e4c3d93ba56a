/*
 * Stacks inbound contracts: powerup messages give id and round, attacks add a DefenseType outcome,
 * confirmations add a Success flag.
 */
namespace Game.Protocol.Inbound.Powerups {
    public interface IPowerupMessage : IInboundMessage {
      Model.Shared.PowerupId PowerupId { get; }
      int Round { get; }
    }

    public interface IAttackMessage : IPowerupMessage {
      Model.Client.DefenseType Outcome { get; }
    }

    public interface IAttackConfirmationMessage : IAttackMessage {
      bool Success { get; }
    }
}
