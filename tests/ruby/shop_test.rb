# Runs the shop script that Generate showed (ARGV[0]) with the wizard's script
# call (ARGV[1]) on the stand-in, as a game would, and checks what forging,
# extracting and enchanting change. ARGV[2] is 'on' or 'off': whether the
# script was generated with enchantments on. Needs -r stubs/rgss.rb.
require File.join(File.dirname(__FILE__), 'game_data')

data = game_data
$data_weapons, $data_armors, $data_items = data['Weapons'], data['Armors'], data['Items']
$data_states, $data_system = data['States'], data['System']
$game_system = Game_System.new
$game_party = Game_Party.new
$played = []
class Game_System
  def se_play(se)
    $played.push(se.name)
  end
end

def check(what, condition)
  raise "failed: #{what}" unless condition
end

def party
  p = $game_party
  return [p.gold, p.item_number(2), p.item_number(3), p.weapon_number(2), p.armor_number(1)]
end

load ARGV[0]
call = binding
eval(File.read(ARGV[1]), call)
enchanting = ARGV[2] == 'on'
check('w holds every weapon id', eval('w', call) == [1, 2, 3])
scene = $scene
check('the script call makes the shop', scene.is_a?(Scene_Blacksmith))

# Forging: Iron Sword from 2 Iron Ore and 100 gold.
$game_party.gain_gold(150)
$game_party.gain_item(2, 3)
check('forge list', scene.forge_list == [[0, 2]])
check('forging', scene.forge(0, 2))
check('forging takes ore and gold', party == [50, 1, 0, 1, 0])
check('forge SE', $played.last == 'Hammer')
check('short of ore', !scene.forge(0, 2) && party == [50, 1, 0, 1, 0])
check('not for sale here', !scene.forge(0, 1))

# Extracting: the sword gives back 1 Iron Ore and 30 gold.
check('extract list', scene.extract_list == [[0, 2]])
check('extracting', scene.extract(0, 2))
check('extracting gives ore and refund', party == [80, 2, 0, 0, 0])
check('nothing left to extract', !scene.extract(0, 2) && party == [80, 2, 0, 0, 0])

# Enchanting with the Fire Gem: ATK +5, EVA +3, MDEF -2, plus Stun, uses Ice.
$game_party.gain_item(3, 2)
$game_party.gain_weapon(2, 1)
$game_party.gain_weapon(3, 1)
$game_party.gain_armor(1, 1)
sword, shield = $data_weapons[2], $data_armors[1]
if enchanting
  check('equipment list leaves out Steel Sword', scene.equipment_list == [[0, 2], [1, 1]])
  check('enchant items', scene.enchant_item_list == [[2, 3]])
  check('Steel Sword cannot be enchanted', !scene.enchant(0, 3, 3))
  check('enchanting the sword', scene.enchant(0, 2, 3))
  check('sword stats', [sword.atk, sword.mdef, sword.str_plus] == [5, -2, 0])
  check('sword states and elements', sword.plus_state_set == [2] && sword.element_set == [2])
  check('enchanting takes the gem and gold', party == [40, 2, 1, 1, 1])
  check('enchanting the shield', scene.enchant(1, 1, 3))
  check('shield', [shield.eva, shield.mdef, shield.guard_state_set, shield.guard_element_set] == [3, -2, [2], [2]])
  check('short of gems and gold', !scene.enchant(0, 2, 3) && sword.atk == 5 && party == [0, 2, 0, 1, 1])
else
  check('no enchant data', !Blacksmith.respond_to?(:enchant_stats))
  check('no enchanting', scene.equipment_list == [] && !scene.enchant(0, 2, 3))
  check('nothing changed', sword.atk == 0 && party == [80, 2, 2, 1, 1])
end

# The windows: Forge, forge the first entry, back, back to the map.
$game_party = Game_Party.new
$game_party.gain_gold(100)
$game_party.gain_item(2, 2)
$keys = [Input::C, Input::C, Input::B, Input::B]
module Input
  def self.update
    @key = $keys.shift
  end
  def self.trigger?(key)
    return key == @key
  end
end
scene.main
check('cancel returns to the map', $scene.is_a?(Scene_Map))
check('forged through the windows', party == [0, 0, 0, 1, 0])
puts 'shop ok'
